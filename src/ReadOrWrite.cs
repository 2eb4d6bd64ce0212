/*
 * Declares a pair of methods to load state from a string and write it back as one.
 */
using UnityEngine;

public interface ReadOrWrite
{
    void Read(string info);

    string Write();
}
