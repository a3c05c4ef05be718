/*
 * Exposes a public array of transforms and has no behavior of its own.
 */
using UnityEngine;

public class MeasurmentElement : MonoBehaviour
{
    public Transform[] measurmentSets;
}
