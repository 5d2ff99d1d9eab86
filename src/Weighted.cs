/*
 * Anything that carries a float weight.
 */
using UnityEngine;

public interface Weighted {
    float Weight {
        get;
    }
}
