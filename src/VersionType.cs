/*
 * Enumerates two build kinds, DEBUG as the default 0 and RELEASE as 1.
 */
using UnityEngine;

public enum VersionType
{
    DEBUG,RELEASE
}
