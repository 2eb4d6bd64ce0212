/*
 * Enumerates three prefab names in User.Audio, valued 0, 1 and 2 in declaration order.
 */
using UnityEngine;

namespace User.Audio
{




    public enum PrefabName
    {
        X1, X2, X3
    }
}
