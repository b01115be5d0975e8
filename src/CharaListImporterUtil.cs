/*
 * Exposes one shared, read-only keyword string for use elsewhere.
 */
using UnityEngine;
using ex2D;


internal class CharaListImporterUtil
{
    public static readonly string KEY_WORD = "メッセージ";
}
