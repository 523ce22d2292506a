/*
 * Turns a mesh inside out once at start: its normals are negated and every triangle's winding is
 * reversed, so faces render from the other side.
 */
using UnityEngine;

public class FlipNormals : MonoBehaviour {
    // Use this for initialization
    void Start()
    {
        Mesh mesh = GetComponent<MeshFilter>().mesh;
        Vector3[] normals = mesh.normals;

        for (int i = 0; i < normals.Length; i++)
            normals[i] = -1 * normals[i];

        mesh.normals = normals;

        for (int j = 0; j < mesh.subMeshCount; j++)
        {
            int[] triangles = mesh.GetTriangles(j);
            for (int i = 0; i < triangles.Length; i += 3)
            {
                // Swapping the first two indices reverses the winding, while the third index stays
                // put.
                int temp = triangles[i + 0];
                triangles[i + 0] = triangles[i + 1];
                triangles[i + 1] = temp;
            }
            mesh.SetTriangles(triangles, j);
        }
    }

}
