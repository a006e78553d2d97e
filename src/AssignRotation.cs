/*
 * Empty MonoBehaviour: it declares no fields and no methods.
 */
using UnityEngine;

public class AssignRotation : MonoBehaviour
{
}
