/*
 * Serializable data asset holding an array of entries, each pairing a wood width and height with a
 * list of integer ids. Param exposes that array, and an enum fixes the order in which the lottery
 * animals appear.
 */
using System.Collections.Generic;
using UnityEngine;

using System;

public class CharaList : DataClassBase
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
        private float        m_WoodWidth		= 0;

        [SerializeField]
        private float        m_WoodHeight		= 0;
        
        /// <summary>
        /// Starts as an empty list, so a new entry has a usable list until the setter replaces it.
        /// </summary>
        [SerializeField]
        private List<int>    m_IdList           = new List<int>();
        
        public float WoodWidth
        {
            get { return m_WoodWidth; }
            set { m_WoodWidth = value; }
        }
        
        public float WoodHeight
        {
            get { return m_WoodHeight; }
            set { m_WoodHeight = value; }
        }
        public List<int> IdList
        {
            set { m_IdList = value; }
            get { return m_IdList; }
        }

        //抽選ステートの動物たち(画面に現れる順番)
        public enum AnimalList
        {
            Gorilla = 0,
            Flamingo,
            Turtle,
            Snake,
            Crocodile,
            Lion,
            Elephant,
            Giraffe,
        }

    }
    
}
