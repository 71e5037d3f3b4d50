/*
 * Gives the particle renderer its own copy of its mesh, so vertex edits don't change the shared
 * asset. Awake stores the original vertices. Before each camera renders, the copy's vertices are
 * rewritten so the mesh faces that camera.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystemRenderer))]
public class WFX_ParticleMeshBillboard : MonoBehaviour {

	private Mesh mesh;
	private Vector3[] vertices;
	private Vector3[] rvertices;

	void Awake () {
		mesh = Instantiate(GetComponent<ParticleSystemRenderer>().mesh) as Mesh;
		GetComponent<ParticleSystemRenderer>().mesh = mesh;
		
		// The original vertices are kept as the fixed base, and rvertices is a reused buffer for
		// the rotated result.
		vertices = new Vector3[mesh.vertices.Length];

		for(int i = 0; i < vertices.Length; i++) {
			vertices[i] = mesh.vertices[i];
		}

		rvertices = new Vector3[vertices.Length];
	}
	
	void OnWillRenderObject() {
		if(mesh == null || Camera.current == null) {
			return;
		}

		Quaternion rotCam = Quaternion.LookRotation(Camera.current.transform.forward, Camera.current.transform.up);
		Quaternion rotInv = Quaternion.Inverse(transform.rotation);

		for(int i=0;i<rvertices.Length;i++){
			// Rotates each vertex to the camera's orientation, then undoes the object's rotation.
			// Once the renderer applies its transform, the mesh faces the camera.
			rvertices[i] = rotCam * vertices[i];
			rvertices[i] = rotInv * rvertices[i];
		}

		mesh.vertices = rvertices;
	}
}
