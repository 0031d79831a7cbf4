/*
 * Turns the points of the object's PolygonCollider2D into a filled, textured mesh and a closed
 * outline drawn by a LineRenderer on the first child. It also runs in the editor, where the shape
 * is rebuilt every frame so collider edits show at once; in play mode it is built once in Start.
 */
using UnityEngine;


[ExecuteInEditMode]
public class pMeshMask : MonoBehaviour
{    
    public Material textureMaterial;
    public Material lineMaterial;
    public float lineWidth = 0.1f;

    public Vector3 lineDelta;

    Mesh mesh;
    Mesh myMesh;
    MeshFilter filter;

    GameObject line;
    LineRenderer lineRenderer;
    Vector3[] lineVertices3;
    float lineWidthFORCE = .08f;


    PolygonCollider2D polyCollider;
    Vector2[] polyVertices2;



	// Use this for initialization
	void Start ()
    {

		if(transform.childCount > 0)
        {
            line = transform.GetChild(0).gameObject;
        }
        // With no child, a line object with a LineRenderer is created; an existing first child is
        // expected to carry a LineRenderer already.
        if(!line)
        {
            line = new GameObject();
            line.transform.SetParent(gameObject.transform);
            line.name = name+"_line";
            lineRenderer = line.AddComponent<LineRenderer>();
            lineRenderer.material = lineMaterial;
            lineRenderer.numCapVertices = 1;
        }
        else
        {
            lineRenderer = line.GetComponent<LineRenderer>();
            lineRenderer.startWidth = lineWidthFORCE;
            lineRenderer.endWidth = lineWidthFORCE;
        }


        filter = GetComponent<MeshFilter>();
        if(!filter) filter = gameObject.AddComponent<MeshFilter>();
        if(!GetComponent<MeshRenderer>()) gameObject.AddComponent<MeshRenderer>();

        
        myMesh = new Mesh();
        // myMesh and mesh then refer to the same object, which OnDestroy frees.
        filter.sharedMesh = myMesh;

        mesh = filter.sharedMesh;
        mesh.Clear();
        filter.GetComponent<Renderer>().sharedMaterial = textureMaterial;
        

        
        polyCollider = GetComponent<PolygonCollider2D>();
        stepMaskMesh();
	}
	
	// Update is called once per frame
	void Update ()
    {
		if(Application.isPlaying) return;
        // myMesh stays null until Start has run.
        if(!myMesh) return;
        stepMaskMesh();
	}


    void stepMaskMesh ()
    {
        polyVertices2=polyCollider.points;
        Vector3[] polyVertices3 = new Vector3[polyVertices2.Length];
        lineVertices3 = new Vector3[polyVertices2.Length+1];

        for(int i=0;i<polyVertices3.Length;i++)
        {
            polyVertices3[i]= new Vector3( polyVertices2[i].x, polyVertices2[i].y, 0 );
            // Outline points are placed at the object's world position plus lineDelta, and the
            // first point is repeated at the end to close the loop, so a 4-point polygon gives 5
            // line points.
            lineVertices3[i]= polyVertices3[i] + transform.position + lineDelta;
        }
        lineVertices3[polyVertices3.Length]=polyVertices3[0] + transform.position + lineDelta;

        drawLines(lineVertices3);



        // Triangulator turns the polygon's point order into triangle indices over the same
        // vertices.
        Triangulator tr = new Triangulator (polyVertices2);
        int[] indices = tr.Triangulate ();

        Vector3[] normals = new Vector3[polyVertices2.Length];
        Vector2[] uvs = new Vector2[polyVertices2.Length];

        for (int  i = 0; i < polyVertices2.Length; i++)
        {
            normals[i] = Vector3.back * 1;
            // UVs scale local coordinates by 0.3, so a vertex at (10, 0) maps to u = 3 and the
            // texture repeats across the shape.
            uvs[i] = polyVertices2[i] * 0.3f;
        }

        mesh.Clear();
        mesh.vertices = polyVertices3;
        mesh.normals = normals;
        mesh.uv = uvs;
        mesh.triangles = indices;

        // The back-facing normals set above are replaced by recalculated ones.
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
    }

    void drawLines (Vector3[] lineVertices)
    {
        lineRenderer.positionCount = lineVertices.Length;
        lineRenderer.SetPositions(lineVertices);

        // The width is forced to lineWidthFORCE on every draw.
        lineRenderer.startWidth = lineWidthFORCE;
        lineRenderer.endWidth = lineWidthFORCE;
    }


    bool isEqual(Vector2 a, Vector2 b)
    {
        if(a.x == b.x && a.y == b.y)
            return true;
        else
            return false;
    }


    void OnDestroy ()
    {
        // In the editor the created outline is removed with the mask so it does not linger in the
        // scene. The mesh made in Start goes with the mask in either mode.
        if(!Application.isPlaying)
        {
            DestroyImmediate(lineRenderer);
            DestroyImmediate(line);
            DestroyImmediate(myMesh);
        }
        else Destroy(myMesh);
    }
}
