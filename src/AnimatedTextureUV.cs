/*
 * Shows one cell of a sprite sheet laid out as a colCount by rowCount grid by rewriting four UV
 * coordinates of the mesh on the same object's MeshFilter. With fps above zero, Update picks a
 * cell from elapsed time on every frame while coRobi stays 0. With fps at zero, Start shows cell 0
 * once. Skonal sets coRobi to 1, which ends the timed updates, and holds one fixed cell.
 * CreateMesh separately builds a flat quad in the XZ plane whose UVs come from a texture
 * rectangle.
 */
using UnityEngine;

public class AnimatedTextureUV : MonoBehaviour
{
    public int colCount;
    public int rowCount;
    public int rowNumber;
    public int colNumber;
    public int totalCells;
    public int fps;
    public MeshFilter meshFilter;
    Vector2 offset;
    public int coRobi;

    void Start()
    {
        coRobi = 0;
        meshFilter = GetComponent(typeof(MeshFilter)) as MeshFilter;
        if( fps == 0) {
            SetSpriteAnimation(0);
        }
    }
    
    
    void Update()
    {
        if (fps > 0) {
            if( coRobi == 0) {
                SetSpriteAnimation();
            } else if (coRobi == 1) {
            }
        }
    }

    public void SetSpriteAnimation(int ramka = -1) {
        
        
        int index = 0;
        if (ramka == -1) {
            // Cells advance fps times per second of game time; for example, Time.time 2.5 with fps
            // 8 gives 20.
            index = (int)(Time.time * fps);
            // The modulo keeps the result in 0 to totalCells - 2; with totalCells 10, index 20
            // becomes 20 % 9 = 2.
            index = index % (totalCells - 1);
        } else {
            index = ramka;
        }
        

        // Cells are numbered row by row; index 7 with colCount 4 gives column 3, row 1.
        int u = index % colCount;
        int v = index / colCount;

        float sizeX = 1.0f / colCount;
        float sizeY = 1.0f / rowCount;
        Vector2 size = new Vector2(sizeX, sizeY);

        float u2 = u * size.x;
        // Rows are counted from the top of the texture, so y is flipped below with 1 minus; row 1
        // of 2 spans UV y 0 to 0.5.
        float v2 = v * size.y;

        // Reading meshFilter.mesh gives this renderer its own mesh copy, so other objects sharing
        // the asset are not changed.
        Mesh mesh = meshFilter.mesh;
        Vector2[] uvs = mesh.uv;
        // Every pass writes the same four entries, so the outcome equals one pass; the mesh must
        // have at least four UVs or the indexing throws.
        for (int i = 0; i < mesh.uv.Length; i++)
        {
            uvs[0].x = u2;
            uvs[0].y = 1.0f - (v2 + size.y);
            
            uvs[3].x = u2;
            uvs[3].y = 1.0f - v2;

            uvs[1].x = u2 + size.x;
            uvs[1].y = 1.0f - v2;

            uvs[2].x = u2 + size.x;
            uvs[2].y = 1.0f - (v2 + size.y);
            
        }
        // mesh.uv hands back a copy, so the edited array has to be assigned back to take effect.
        mesh.uv = uvs;
        
    }


    public Mesh CreateMesh(Vector2 size, Vector2 center, Rect textureCoords) {

        Vector3[] newVertices = new Vector3[] {
			new Vector3(0f,0f,0f),
			new Vector3(0f,0f,size.y),
			new Vector3(size.x,0f,size.y),
			new Vector3(size.x,0f,0f),
		};
        // center is a fraction of size; size (2,4) with center (0.5,0.5) shifts every vertex by
        // (1,0,2), centring the quad on the origin.
        Vector3 offsetVec = Vector3.Scale(new Vector3(center.x, 0f, center.y), new Vector3(size.x, 0f, size.y));
        for (int i = 0; i < newVertices.Length; ++i)
            newVertices[i] -= offsetVec;
        Vector2[] newUV = new Vector2[] {
            new Vector2 (textureCoords.xMin, 1-textureCoords.yMax),
            new Vector2 (textureCoords.xMin, 1-textureCoords.yMin),
            new Vector2 (textureCoords.xMax, 1-textureCoords.yMin),
            new Vector2 (textureCoords.xMax, 1-textureCoords.yMax)
        };
        // Two triangles, 0-1-2 and 0-2-3, cover the quad.
        int[] newTriangles = new int[] { 0, 1, 2, 0, 2, 3, };
        var newMesh = new Mesh { vertices = newVertices, uv = newUV, triangles = newTriangles, };
        return newMesh;
    }

    public void Skonal() {
        coRobi = 1;
        // Holds the last cell of the first row, since index colCount - 1 maps to column colCount -
        // 1, row 0.
        SetSpriteAnimation(colCount - 1);
    }

}
