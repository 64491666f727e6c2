/*
 * Draws an outline around a UI graphic by copying its vertices once for each integer offset inside
 * a circle of the given radius, tinted with color. The VertexHelper override copies the mesh into
 * a list, ModifyMesh(ref) adds the copies, and the result is written back with triangles for the
 * new quads. Canvas group alpha changes feed into the outline colour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiOutline2D : BaseMeshEffect
{
    [SerializeField]
    private Color32 color = new Color32(255, 0, 0, 255);
	
    [SerializeField] private float radius = 4;

    //表面の色が変わるとき対応
    private CanvasGroup[] m_CanvasGroup;

    public UiOutline2D()
    { }
	
	public void SetRadius(float a_radius)
	{
		radius = a_radius;
	}

    public Color32 Color
    {
        get
        {
            return color;
        }
        set
        {
            color = value;
            if (graphic != null)
            {
                graphic.SetVerticesDirty();
            }
        }
    }
    protected override void Start()
    {
        base.Start();
        m_CanvasGroup = GetComponentsInParent<CanvasGroup>();
    }

    protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
    {
        // For each vertex in [start, end), an untouched copy is appended at the end of the list
        // and the slot itself is turned into the shifted, tinted copy. After repeated calls the
        // last block holds the original, which is drawn on top.
        for (int i = start; i < end ; ++i)
        {
            UIVertex vt = verts[i];
            verts.Add(vt);

            Vector3 pos = vt.position;
            pos.x += x;
            pos.y += y;
            vt.position = pos;

            Color32 newColor = color;
            // Scales the outline alpha by the source vertex alpha: 255 with a source alpha of 128
            // gives 128.
            newColor.a = (byte)(((int)newColor.a * verts[i].color.a / 255));
            vt.color = newColor;

            verts[i] = vt;
        }
    }

    public void ModifyMesh(ref List<UIVertex> verts)
    {
        if (!IsActive())
        {
            return;
        }

        int num = 0;
        for (int i = -(int)radius; i <= (int)radius; i++)
        {
            for (int j= -(int)radius; j <= (int)radius; j++)
            {
                // The loop bounds use the radius truncated to an integer, but this test uses the
                // float radius squared, so only lattice points inside the circle count.
                if (i * i + j * j > radius * radius)
                {
                    continue;
                }

                num++;
            }
        }

        // num includes the centre, so count times num equals the final size: radius 1 gives 5
        // points, which is 4 offset copies plus the original block.
        var neededCpacity = verts.Count * num;
        if (verts.Capacity < neededCpacity)
        {
            verts.Capacity = neededCpacity;
        }

        var start = 0;
        var end = verts.Count;
        num = 0;
        for (int i = -(int)radius; i <= (int)radius; i++)
        {
            for (int j = -(int)radius; j <= (int)radius; j++)
            {
                // The centre offset is skipped because the original is carried along in the last
                // block.
                if (i * i + j * j > radius * radius ||
                    (i == 0 && j==0))
                {
                    continue;
                }

                // Block num covers indices end*num to end*(num+1). The offset j shifts x and i
                // shifts y.
                ApplyShadow(verts, color, start + end * num, start + end * (num+1), j, i);
                num++;
            }
        }
    }

    public override void ModifyMesh(VertexHelper helper)
    {
        List<UIVertex> verts = new List<UIVertex>();

        int oldCount = helper.currentVertCount;

        verts.Capacity = helper.currentVertCount;
        for (int i = 0; i < helper.currentVertCount; ++i)
        {
            UIVertex tempVertex = new UIVertex();
            helper.PopulateUIVertex(ref tempVertex, i);
            verts.Add(tempVertex);
        }

        ModifyMesh(ref verts);

        // Indices below the old count overwrite existing vertices, and the rest are appended.
        for (int i = 0; i < verts.Count; ++i)
        {
            UIVertex vt = verts[i];
            if (i < helper.currentVertCount)
                helper.SetUIVertex(vt, i);
            else
                helper.AddVert(vt);
        }
        // Vertices are assumed to come in quads of four; the existing indices already cover the
        // first oldCount vertices, so triangles are added only for quads from there on.
        for (int i = oldCount/4; i < verts.Count/4; ++i)
        {
            helper.AddTriangle(i * 4, i * 4 + 1, i * 4 + 2);
            helper.AddTriangle(i * 4 + 2, i * 4 + 3, i * 4);
        }
    }

    protected override void OnCanvasGroupChanged()
    {
        // m_CanvasGroup is gathered in Start and on parent change, so before Start this returns
        // early.
        if (m_CanvasGroup == null)
        {
            return;
        }

        if (m_CanvasGroup.Length == 0)
        {
            return;
        }

        // Groups come nearest first, and a group with ignoreParentGroups is the last one in the product.
        var alpha = 1f;
        // Alphas are multiplied from the nearest group outward, stopping after the first group
        // that ignores its parents.
        for (int i = 0; i < m_CanvasGroup.Length; ++i)
        {
            if (m_CanvasGroup[i].ignoreParentGroups)
            {
                alpha *= m_CanvasGroup[i].alpha;
                break;
            }
            alpha *= m_CanvasGroup[i].alpha;
        }
        var newAlpha = Lerp(alpha, 0f, 255f);
        var newColor = Color;
        newColor.a = (byte)newAlpha;
        // Going through the Color setter also marks the vertices dirty when a graphic is present.
        Color = newColor;
    }

    protected override void OnTransformParentChanged()
    {
        m_CanvasGroup = GetComponentsInParent<CanvasGroup>();
    }

    /// <summary>
    /// Maps r to pS + (pE - pS) * r squared, a quadratic curve rather than a linear one: an alpha
    /// of 0.5 gives 63.75, which becomes byte 63.
    /// </summary>
    private float Lerp(float r, float pS, float pE)
    {
        pE -= pS;
        return pE * r * r + pS;
    }
}
