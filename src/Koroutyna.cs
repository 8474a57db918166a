/*
 * Moves one object from its current position to a target over time, once per instance. Animacja
 * stores the target, the duration and the start position, then waits opoznienie seconds through
 * Invoke. The coroutine then eases the object with SmoothStep over czas seconds, sets the end
 * exactly, and destroys its own object.
 */
using System.Collections;
using UnityEngine;

public class Koroutyna : MonoBehaviour {
    public GameObject obj;
    public Vector3 end;
    public float czas;
    float elapsedTime = 0;
    float progress = 0;
    public Vector3 startPosition;

    void Start () {
    }

    public void Animacja(GameObject obj, Vector3 end, float czas, float opoznienie) {
        
        this.obj = obj;
        this.end = end;
        this.czas = czas;
        this.startPosition = obj.transform.position;
        // Invoke looks Animuj up by name, so renaming that method stops the animation without any
        // error.
        Invoke("Animuj", opoznienie);
    }

    public void Animuj() {
        StartCoroutine(AnimujDo());
    }

    public IEnumerator AnimujDo() {
        elapsedTime = 0;
        while(elapsedTime <= czas) {
            
            // With czas 0 the loop still runs once at elapsed 0 and jumps straight to the end.
            if (czas == 0) {
                progress = 1;
            } else {
                // With czas 3 at 0.75 s, t is 0.25 and SmoothStep gives 0.15625; at 1.5 s it gives
                // 0.5.
                progress = Mathf.SmoothStep(0, 1, elapsedTime / czas); 
            }
            obj.transform.position = Vector3.Lerp(startPosition, end, progress);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        // The last step may fall short of czas, so the end is set outright.
        obj.transform.position = end;
        // This destroys the Koroutyna clone, not the moved object.
        Destroy(gameObject);
    }

    void Update () {
    }
}
