/*
 * Enumerates nine language choices, with ENGLISH as the default value 0.
 */
using UnityEngine;

public enum LanguageType
{
    ENGLISH,
    ITALIAN,
    SPANISH,
    TURKISH,
    THAI,
    INDIA,
    PORTUGUESE,
    CHINESE,
    JAPANESE
}
