/*
 * Base background layer that shifts left by the given distance on each call.
 */
using UnityEngine;
public class StageBgBase : MonoBehaviour{
    public virtual void MovePosition (float distance) {
        transform.Translate(-distance, 0, 0);
    }
}
