/*
 * Declares one callback for objects to react when the language changes.
 */
using UnityEngine;
public interface ILanguage 
{
    void OnLanguageChange();
}
