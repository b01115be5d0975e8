/*
 * Forwards a private, parameterless callback to a named method on a target object through Unity's
 * SendMessage, as long as the component is enabled and a method name is set.
 */
using UnityEngine;

public class AnimatedMessage : MonoBehaviour 
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    //
    // アニメーションが終了した時に呼び出されるメッセージ
    //

    public GameObject m_TargetObject;

    public string m_TargetMethod;

    public bool m_IsEnable = true;

    private void CallSendMessage()
    {
        if(m_IsEnable == false)
        {
            return;
        }

        // An unset target falls back to this object and is stored, so later calls skip this step.
        if(m_TargetObject == null)
        {
            m_TargetObject = gameObject;
        }

        if(m_TargetObject != null && string.IsNullOrEmpty(m_TargetMethod) == false)
        {
            m_TargetObject.SendMessage(m_TargetMethod);
        }
    }
}
