/*
 * Describes a rectangle of Width by Height centred on its transform in the local XZ plane, tagged
 * with group indices and mode flags. It can give a random world point inside the rectangle and
 * test whether a world point lies inside it.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapArea : MonoBehaviour
{
    public Transform tfmy = null;
    public Transform TfMy
    {
        get
        {
            if (tfmy == null)
            {
                tfmy = transform;
            }

            return tfmy;
        }
    }

    public List<int> GroupIndex = new List<int>();

    public bool OnTraining = false;
    public bool OnZombie = false;
    public bool IsStand = false;

    public float Width = 0.0f;
    public float Height = 0.0f;

    /// <summary>
    /// Picks local x and z evenly within half the size on each side and maps them to world space,
    /// so the transform's position, rotation and scale apply.
    /// </summary>
    public Vector3 GetRndPosInArea()
    {
        Vector3 TmpPos = Vector3.zero;
        TmpPos.x = Random.Range(-1.0f, 1.0f) * Width * 0.5f;
        TmpPos.z = Random.Range(-1.0f, 1.0f) * Height * 0.5f;

        Vector3 RndPos = TfMy.TransformPoint(TmpPos.x, 0, TmpPos.z);

        return RndPos;
    }

    public bool IsInside(Vector3 PosTarget)
    {
        Vector3 PosNW = TfMy.TransformPoint(-Width * 0.5f, 0.0f, Height * 0.5f);
        Vector3 PosNE = TfMy.TransformPoint(Width * 0.5f, 0.0f, Height * 0.5f);
        Vector3 PosSE = TfMy.TransformPoint(Width * 0.5f, 0.0f, -Height * 0.5f);
        Vector3 PosSW = TfMy.TransformPoint(-Width * 0.5f, 0.0f, -Height * 0.5f);

        Vector3[] Polygon = new Vector3[]
        {
            PosNW,
            PosNE,
            PosSE,
            PosSW
        };

        bool Result = false;

        // Even-odd ray test in world XZ that ignores y. With W=4, H=2, an identity transform and
        // the point (1,0,0), only the x=2 edge counts as crossed, so the point is inside.
        for (int i = 0, j = Polygon.Length - 1; i < Polygon.Length; j = i++)
        {
            if (((Polygon[i].z > PosTarget.z) != (Polygon[j].z > PosTarget.z)) &&
                (PosTarget.x < (Polygon[j].x - Polygon[i].x) * (PosTarget.z - Polygon[i].z) / (Polygon[j].z - Polygon[i].z) + Polygon[i].x))
            {
                Result = !Result;
            }
        }

        return Result;
    }
}
