/*
 * Two join kinds: outterJoin and rightJoin.
 */
using UnityEngine;

public enum JoinType {
    outterJoin,
    rightJoin
}
