/*
 * Which server environment to use: Configured first, then Local, Develop, Working and Production.
 */
using UnityEngine;

public enum ServerEnvironmentType {
    Configured,
    Local,
    Develop,
    Working,
    Production,
}
