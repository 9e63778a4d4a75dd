/*
 * Delegates that receive the tweened GameObject when a tween starts or ends.
 */
using UnityEngine;

public delegate void OnEndCallback (GameObject target);

public delegate void OnStartCallback (GameObject target);
