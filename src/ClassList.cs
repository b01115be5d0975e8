/*
 * Serializable data asset holding an array of entries, each pairing a class name with an integer
 * score. Entries default to an empty name and a score of zero, and Param exposes the array.
 */
using UnityEngine;

using System;

public class ClassList : DataClassBase
{
    [SerializeField]
    private InnerClass[]    m_Param;
    
    public InnerClass[] Param
    {
        get { return m_Param; }
    }

    [System.Serializable]
    public class InnerClass
    {
        [SerializeField]
        private string        	m_ClassName		= string.Empty;

        [SerializeField]
        private int        	    m_Score			= 0;
        
        public string ClassName
        {
            get { return m_ClassName; }
            set { m_ClassName = value; }
        }
        
        public int Score
        {
            get { return m_Score; }
            set { m_Score = value; }
        }
    }
}
