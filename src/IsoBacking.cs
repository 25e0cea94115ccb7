/*
 * Merges many sprites into one combined mesh so they draw through a single renderer. bakeSprite or
 * bakeIsoObject queue a BackingNode holding copied, positioned geometry. finishBaking then sorts
 * the nodes by depth, packs them into shared vertex, uv, index and color arrays, and hands the
 * mesh to the MeshFilter. Afterwards SetColor writes into the shared color array and raises a
 * flag, and Update uses that flag to push colors to the mesh.
 */
using System.Collections.Generic;
using UnityEngine;



public class IsoBacking : MonoBehaviour {

    /// <summary>
    /// Geometry of one queued sprite. finishBaking consumes and nulls its arrays and sets
    /// VerticeFirst and VerticeCount, which mark the node's slice of the combined arrays.
    /// </summary>
    public class BackingNode
    {
        public float z;
        public Vector2[] uv;
        public Vector3[] vertices;
        public int[] tris;
        public int VerticeFirst;
        public int VerticeCount;

        public IsoBacking parent;
        /// <summary>
        /// Tints the node's slice of the shared colors. The slice exists only after finishBaking,
        /// and the change reaches the mesh on the next Update.
        /// </summary>
        public void SetColor(Color color)
        {
            if(parent != null)
            {
                for(int i=0;i<VerticeCount;++i)
                {
                    parent.colors_arr[i+VerticeFirst] = color;
                }
                parent.colorsDirty = true;
            }
        }
    }


    public MeshRenderer meshRen;
    public MeshFilter meshFilter;
    Vector2[] uv_arr;
    Vector3[] vertices_arr;
    int[] tris_arr;
    private Color[] colors_arr;
    private bool colorsDirty;
    private Mesh mesh;

    private Texture texture;
    private readonly List<BackingNode> nodes = new List<BackingNode>();
    /// <summary>
    /// Sorts by descending z, so farther sprites come first. Example: x.z = 1 and y.z = 3 give
    /// 20000, which puts x after y. A z gap under 0.0001 truncates to 0 and counts as equal.
    /// </summary>
    private  int Sort(BackingNode x, BackingNode y)
    {
        return (int)((y.z-x.z)*10000);
    }
    private void Awake()
    {
        mesh = new Mesh();
    }

    public void Destroy()
    {
        nodes.Clear();
        uv_arr = null;
        vertices_arr = null;
        tris_arr = null;
        colors_arr = null;
    }
    public void finishBaking()
    {
        nodes.Sort(Sort);
        int verticesCount = 0;
        int indicesCount = 0;
        int nodesCount = nodes.Count;
        for(int i=0;i< nodesCount;++i)
        {
            BackingNode node = nodes[i];
            verticesCount += node.vertices.Length;
            indicesCount += node.tris.Length;
        }
        uv_arr = new Vector2[verticesCount];
        tris_arr = new int[indicesCount];
        vertices_arr = new Vector3[verticesCount];
        colors_arr = new Color[verticesCount];
        int verIndex = 0;
        int indIndex = 0;
        for(int i=0;i< nodesCount;++i)
        {
            BackingNode node = nodes[i];
            node.VerticeFirst = verIndex;
            node.VerticeCount = node.vertices.Length;
            for(int ind = 0;ind< node.tris.Length;++ind)
            {
                // Node indices are local to the node, so each one is shifted by the vertices
                // already packed. Example: after a first node of 4 vertices, index 2 of the second
                // node becomes 6.
                tris_arr[indIndex++] = (node.tris[ind] + verIndex);
            }
            for(int v = 0;v<node.uv.Length;++v)
            {
                int index = verIndex++;
                uv_arr[index] = node.uv[v];
                vertices_arr[index] = node.vertices[v];
                colors_arr[index] = Color.white;
            }
            node.uv = null;
            node.tris = null;
            node.vertices = null;
        }
        mesh.vertices = vertices_arr;
        mesh.uv = uv_arr;
        mesh.triangles = tris_arr;
        mesh.colors = colors_arr;
        // Only the texture of the last baked sprite is bound, so every baked sprite must come from
        // that same texture.
        meshRen.material.SetTexture("_MainTex", texture);
        mesh.RecalculateBounds();
        meshFilter.mesh = mesh;
    }
    public BackingNode bakeSprite(Sprite sp, Vector3 pos, bool flipX, bool flipY)
    {
        texture = sp.texture;
        BackingNode node = new BackingNode();
        node.uv = sp.uv;
        Vector2[] srcVertices = sp.vertices;
        Vector3[] vertices = new Vector3[srcVertices.Length];
        ushort[] srcTriangles = sp.triangles;
        int[] triangles = new int[srcTriangles.Length];
        float xScale = 1f;
        float yScale = 1f;
        if(flipX)
        {
            xScale *= -1.0f;
        }
        if(flipY)
        {
            yScale *= -1.0f;
        }
        for (int i = 0; i < srcVertices.Length; i++)
        {
            // Sprite vertices are relative to the pivot, so a negated scale mirrors the sprite
            // about its pivot before it is moved to pos.
            vertices[i] = new Vector3(srcVertices[i].x* xScale, srcVertices[i].y * yScale, 0) + pos;
        }

        for (int i = 0; i < srcTriangles.Length; i++)
        {
            triangles[i] = srcTriangles[i];
        }
        node.tris = triangles;
        node.vertices = vertices;
        node.z = pos.z;
        node.parent = this;
        nodes.Add(node);
        return node;
    }
    public void bakeIsoObject(SerObject iso)
    {
        if( iso.bakedNode != null)
        {
            return;
        }
        Vector3 pos = Isometry.Isometric.IsoToScreen(iso.position);
        pos.z = Isometry.HeuristicSorting.getZCoordinate(iso.sortingAnchor, iso.size, iso.position);

        Sprite sp = MapConfig.Instance.mapSprites.getValue(iso.getCurrentSpriteName());
        iso.bakedNode = bakeSprite(sp, pos, iso.flipX, iso.flipY);
    }
    #region unity methods
	
	// Update is called once per frame
	void Update () {
        // Turns any number of SetColor calls in a frame into one upload of the color array.
        if(colorsDirty)
        {
            colorsDirty = false;
            mesh.colors = colors_arr;
        }
    }
    #endregion
    
}
