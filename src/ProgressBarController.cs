/*
 * Adds no members; it is a FillBarController under its own type name.
 */
using UnityEngine;

public class ProgressBarController : FillBarController
{
}
