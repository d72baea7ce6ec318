/*
 * Makes a scope lens show the scope camera's view. On the first LateUpdate the scope camera
 * renders into a screen-sized render texture that becomes the lens material's main texture. In
 * each Update the scope camera copies the scene camera's position and field of view, and the lens
 * mesh UVs are rewritten so the lens samples the part of that texture lying behind it on screen.
 * For network players the UV window is centred in the texture instead. Start needs GunFireControl
 * and LocalPlayer on the root object.
 */
using UnityEngine;

public class ScopeViewUV : MonoBehaviour {

    public MeshRenderer lens;
    public Camera scopeCamera;
    public Camera gunCamera;
    public Camera mainCamera;
    RenderTexture rt;
    MeshFilter meshFilter;
    Vector2[] uvs;
    Vector3 upLeftPoint;
    Vector3 upRightPoint;
    Vector3 downLeftPoint;

    [Header("RedDotSetting")]
    public float lensSize = 1;

    bool isNetworkPlayer;

    //新建一个RT将其作为屏幕外摄像机的cameratarget

    // Use this for initialization
    void Start()
    {
        lens = GameUtility.FindDeepChild<MeshRenderer>(this.gameObject, "SniperMirrorLens");
        scopeCamera = transform.root.GetComponent<GunFireControl>()._gunScoperViewCamera;
        mainCamera = transform.root.GetComponent<GunFireControl>()._sceneCamera;
        gunCamera = transform.root.GetComponent<GunFireControl>()._gunCamera;
        meshFilter = lens.GetComponent<MeshFilter>();
        // The original UVs are kept as the base that every frame remaps.
        uvs = meshFilter.mesh.uv;
        // Starting min and max at zero keeps the origin inside the bounds; the lens is treated as
        // lying in its local x-z plane.
        float minX = 0;
        float minZ = 0;
        float maxX = 0;
        float maxZ = 0;
        for (int i = 0; i < meshFilter.mesh.vertices.Length; i++)
        {
            Vector3 vertex = meshFilter.mesh.vertices[i];
            if (vertex.x < minX)
            {
                minX = vertex.x;
            }
            if (vertex.x > maxX)
            {
                maxX = vertex.x;
            }
            if (vertex.z < minZ)
            {
                minZ = vertex.z;
            }
            if (vertex.z > maxZ)
            {
                maxZ = vertex.z;
            }
        }
        // Three corners of the lens bounds in local space, enough to get its width and height and
        // its lower-left start.
        upLeftPoint = new Vector3(minX, 0, maxZ);
        upRightPoint = new Vector3(maxX, 0, maxZ);
        downLeftPoint = new Vector3(minX, 0, minZ);

        //player（AI） or network player
        isNetworkPlayer = this.transform.root.GetComponent<LocalPlayer>().isNetworkPlayer;
    }

    // Update is called once per frame
    void Update () {
        // The scope camera follows position and field of view only, not rotation.
        scopeCamera.transform.position = mainCamera.transform.position;
        scopeCamera.fieldOfView = mainCamera.fieldOfView;

        // Depth of the lens along the scope camera's forward: the cosine of the angle times the
        // distance from the gun camera; at an angle of 0 this is the full distance.
        float theta = Vector3.Angle(lens.transform.position - scopeCamera.transform.position, scopeCamera.transform.forward);
        float distance = Mathf.Cos(theta * Mathf.Deg2Rad) * (lens.transform.position - gunCamera.transform.position).magnitude;
        // Corners of the gun camera frustum's cross-section at the lens depth, ordered upper-left,
        // upper-right, lower-left, lower-right.
        Vector3[] corners = GetCorners(gunCamera, distance);

        Vector3 w_upLeft = lens.transform.TransformPoint(upLeftPoint);
        Vector3 w_upRight = lens.transform.TransformPoint(upRightPoint);
        Vector3 w_downLeft = lens.transform.TransformPoint(downLeftPoint);

        // The lens's lower-left offset from the rectangle's lower-left, split into a part along
        // the bottom edge over the width and a perpendicular part over the height; Vector3.Angle
        // is unsigned, so both fractions are non-negative.
        distance = Mathf.Cos(Vector3.Angle(w_downLeft - corners[2], corners[3] - corners[2]) * Mathf.Deg2Rad) * (Vector3.Distance(w_downLeft, corners[2]));
        float startOffsetPertent = distance / Vector3.Distance(corners[3], corners[2]);
        distance = Mathf.Sin(Vector3.Angle(w_downLeft - corners[2], corners[3] - corners[2]) * Mathf.Deg2Rad) * (Vector3.Distance(w_downLeft, corners[2]));
        float startOffsetPertent2 = distance / Vector3.Distance(corners[1], corners[3]);
        // Lens size as a fraction of the rectangle, e.g. a lens 0.2 wide over a rectangle 0.8 wide
        // gives 0.25.
        float lenghtX = Vector3.Distance(w_upRight, w_upLeft) / Vector3.Distance(corners[3], corners[2]);
        float lenghtY = Vector3.Distance(w_upLeft, w_downLeft) / Vector3.Distance(corners[1], corners[3]);

        Vector2[] trueUVs = new Vector2[uvs.Length];
        for (int i = 0; i < uvs.Length; i++)
        {
            Vector2 uv = uvs[i];

            if (!isNetworkPlayer)
            {
                trueUVs[i] = new Vector2(startOffsetPertent + uv.x * lenghtX, startOffsetPertent2 + uv.y * lenghtY);
            }
            else
            {
                // Centred window: with a length of 0.25, uv 0 maps to 0.375 and uv 1 to 0.625.
                trueUVs[i] = new Vector2(uv.x * lenghtX + 0.5f * (1 - lenghtX), uv.y * lenghtY + 0.5f * (1 - lenghtY));
            }
            
        }
        meshFilter.mesh.uv = trueUVs;
    }

    void LateUpdate()
    {
        if (rt == null)
        {
            // Created once, lazily, at the screen size of that moment with a 24-bit depth buffer;
            // later resolution changes do not recreate it.
            rt = new RenderTexture(Screen.width, Screen.height, 24);
            scopeCamera.targetTexture = rt;
            // Renders once right away so the lens has content from the first frame.
            scopeCamera.Render();
            RenderTexture.active = rt;

            lens.material.mainTexture = rt;
        }
    }

    void OnDestroy()
    {
        // The render texture and the lens's mesh copy belong to this object alone.
        if (rt != null)
        {
            Destroy(rt);
        }
        if (meshFilter != null)
        {
            Destroy(meshFilter.mesh);
        }
    }

    Vector3[] GetCorners(Camera theCamera, float distance)
    {
        Transform tx = theCamera.transform;
        Vector3[] corners = new Vector3[4];
        // Height and width are half-extents, e.g. FOV 60 at distance 2 gives height ≈ 1.155, and a
        // 16:9 aspect gives width ≈ 2.05; corners lie at ±width and ±height around the point that
        // distance ahead.
        float halfFOV = (theCamera.fieldOfView * 0.5f) * Mathf.Deg2Rad;
        float aspect = theCamera.aspect;
        float height = distance * Mathf.Tan(halfFOV);
        float width = height * aspect;
        // UpperLeft
        corners[0] = tx.position - (tx.right * width);
        corners[0] += tx.up * height;
        corners[0] += tx.forward * distance;
        // UpperRight
        corners[1] = tx.position + (tx.right * width);
        corners[1] += tx.up * height;
        corners[1] += tx.forward * distance;
        // LowerLeft
        corners[2] = tx.position - (tx.right * width);
        corners[2] -= tx.up * height;
        corners[2] += tx.forward * distance;
        // LowerRight
        corners[3] = tx.position + (tx.right * width);
        corners[3] -= tx.up * height;
        corners[3] += tx.forward * distance;
        return corners;
    }

    void OnTransformChildrenChanged()
    {
    }
}
