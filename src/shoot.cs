using UnityEngine;
using System.Collections;

/// <summary>
/// An enemy gun. RotateToPlayer turns shooting on while the player is within its angles.
/// </summary>
public class shoot : MonoBehaviour {

    public float shootingRate = 0.5f;
    public Pool shelsPool;
    bool shooting;

    public void setShooting(bool shooting) {
        this.shooting = shooting;
    }

    void OnEnable() {
        StartCoroutine(shootRutine());
    }

    IEnumerator shootRutine(){
        while (true) {
            yield return new WaitForSeconds(1 / shootingRate);
            if (shooting) {
                shelsPool.getObject(transform);
            }
        }
    }
}
