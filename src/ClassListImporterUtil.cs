/*
 * Exposes one shared, read-only keyword string for use elsewhere.
 */
using UnityEngine;
using ex2D;


internal class ClassListImporterUtil
{
    public static readonly string KEY_WORD = "???????????????";
}
