/*
 * Declares an empty MonoBehaviour component with no members.
 */
using UnityEngine;
using DG.Tweening;

public class ACardBaseProb : MonoBehaviour {
}
