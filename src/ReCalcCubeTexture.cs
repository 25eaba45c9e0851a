/*
 * Rewrites a cube mesh's UVs whenever the object's scale changes, so the texture tiles per unit
 * instead of stretching. At exactly unit scale it restores a fresh primitive cube mesh instead.
 */
using UnityEngine;

public class ReCalcCubeTexture : MonoBehaviour {
	
	Vector3 currentScale = new Vector3();
	
	// Use this for initialization
	void Start () {
	currentScale = transform.localScale;
		// Nudging the stored scale makes the first Update see a change and recalculate.
		currentScale.x += 0.01f;
		currentScale.y += 0.01f;
	}
	
	// Update is called once per frame
	void Update () {
	
		reCalcCubeTexture();
	}
	
	
	
	 public void reCalcCubeTexture(){
		
		if(currentScale != transform.localScale){
			
			currentScale = transform.localScale;
		
			if(currentScale == Vector3.one){
				// The default mesh is restored by borrowing a temporary primitive's shared mesh
				// and then destroying that primitive.
				GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
				DestroyImmediate(GetComponent<MeshFilter>());
				gameObject.AddComponent<MeshFilter>();
				GetComponent<MeshFilter>().sharedMesh = cube.GetComponent<MeshFilter>().sharedMesh;
				DestroyImmediate(cube);			
				return;
			}
		
			float x = currentScale.x;
			float z = currentScale.z;
			float y = currentScale.y;
			
			Mesh customMesh = GetComponent<MeshFilter>().mesh;
			
			Vector2[] uvs = customMesh.uv;
			// The indices assume the built-in cube's 24 vertices, four per face. At scale (3, 2,
			// 1) this face spans UVs (0,0) to (3,2), so with Repeat the texture shows three times
			// across and twice up.
			uvs[2] = new Vector2(0,y); uvs[3] = new Vector2(x,y);
			uvs[0] = new Vector2(0,0); uvs[1] = new Vector2(x,0);
			
			uvs[6] = new Vector2(0,y); uvs[7] = new Vector2(x,y);
			uvs[10] = new Vector2(0,0); uvs[11] = new Vector2(x,0);
			
			uvs[19] = new Vector2(0,y); uvs[17] = new Vector2(z,y);
			uvs[16] = new Vector2(0,0); uvs[18] = new Vector2(z,0);
			
			uvs[23] = new Vector2(0,y); uvs[21] = new Vector2(z,y);
			uvs[20] = new Vector2(0,0); uvs[22] = new Vector2(z,0);
			
			uvs[4] = new Vector2(0,z); uvs[5] = new Vector2(x,z);
			uvs[8] = new Vector2(0,0); uvs[9] = new Vector2(x,0);
			
			uvs[15] = new Vector2(0,z); uvs[13] = new Vector2(x,z);
			uvs[12] = new Vector2(0,0); uvs[14] = new Vector2(x,0);
			
			customMesh.uv = uvs;
			customMesh.name = "Cube Instance";
			
			if (GetComponent<Renderer>().sharedMaterial.mainTexture.wrapMode != TextureWrapMode.Repeat) {
				GetComponent<Renderer>().sharedMaterial.mainTexture.wrapMode = TextureWrapMode.Repeat;
			}
		}
	}
}
