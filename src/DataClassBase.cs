using UnityEngine;

//!
//! データクラス基底 (CharaList, ClassList などのデータアセット)
//!
public class DataClassBase : ScriptableObject
{
}
