using System.Collections.Generic;
using UnityEngine;

public class Combiner : MonoBehaviour {
    public List<MeshFilter> meshFilters;

    void Awake() {
    }

    // Use this for initialization
    void Start () {
    
    }
    
    // Update is called once per frame
    void Update () {
        // Rebuilds the combined mesh every frame and hides the source renderers, so only the
        // combined mesh is drawn.
        MeshRenderer mr = null;
        CombineInstance[] combine = new CombineInstance[meshFilters.Count];
        for(int i = 0; i < meshFilters.Count; i++) {
            MeshFilter mf = meshFilters[i];
			
            if (mf == null) {
                meshFilters.RemoveAt(i);
                // Step back so the element shifted into slot i is not skipped.
                i--;
				continue;
            }

			combine[i].mesh = mf.sharedMesh;
			combine[i].transform = mf.transform.localToWorldMatrix;
				
			mr = (MeshRenderer) mf.gameObject.GetComponent(typeof(MeshRenderer));
			
			// The combined renderer takes the material of the last filter.
			renderer.material = mr.material;
			mr.enabled = false;
        }
        // Drops the slots left empty by destroyed filters, and the mesh combined last frame.
        System.Array.Resize(ref combine, meshFilters.Count);
        Destroy(transform.GetComponent<MeshFilter>().mesh);
        transform.GetComponent<MeshFilter>().mesh = new Mesh();
		transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
		transform.gameObject.active = true;
    }
}
