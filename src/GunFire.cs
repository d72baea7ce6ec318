/*
 * Drives an aim-and-shoot sequence with a slow-motion bullet camera. Pressing A plays aiming
 * tweens on the gun, red-dot and main cameras. Releasing the left mouse button raycasts from the
 * main camera, spawns a bullet that tweens to the nearest hit, drops Time.timeScale to 0.01 and
 * turns on follow mode. While isStart is set, Update points the main camera at the bullet and
 * ramps time back toward 1. The bullet's finish callback zooms the main camera according to
 * distance and starts RestoreAimingState, which resets the cameras, tweens, time scale and gun
 * pose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GunFire : MonoBehaviour
{
    [Header("Camera")]
    [SerializeField]
    Camera m_mainCamera;

    [SerializeField]
    Camera m_gunCamera;

    [SerializeField]
    Camera m_redDotCamera;

    [SerializeField]
    MeshRenderer redDot;//红点

    RenderTexture rt;

    public Transform m_gunController;


    public GameObject bullet;

    //子弹发射的初始位置
    public Transform firePosition;

    //当前正在飞行摄影机视野的子弹
    public GameObject currentFireBullet;

    /// <summary>
    /// True while the main camera follows currentFireBullet. Update dereferences that bullet
    /// whenever this is set.
    /// </summary>
    bool isStart=false;

    public float standFieldOfView=70;

    void Start()
    {

    }

    void Update()
    {
        if (isStart)
        {
            Debug.Log(" BulletFlyUpdate "+Time.timeScale);
            // Bullet-cam mode. The main camera follows and chases the live bullet until the
            // bullet's finish callback or RestoreAimingState clears isStart.
            Vector3 bulletPos = currentFireBullet.transform.position;

            m_mainCamera.transform.LookAt(bulletPos);
            // The camera advances 25 units per scaled second. Because Time.deltaTime is scaled,
            // the chase is very slow at the start of slow motion.
            Vector3 offsetV3 = (Vector3.forward * Time.deltaTime * 25f);

            // When the bullet is behind the camera on z, the camera moves along world forward.
            // Otherwise it moves along its own forward, which LookAt has just aimed at the bullet.
            if (bulletPos.z < m_mainCamera.transform.position.z)
            {
                //是往前走的
                m_mainCamera.transform.Translate(offsetV3, Space.World);
            }
            else
            {
                m_mainCamera.transform.Translate(offsetV3, Space.Self);
            }
            //修改 time 

            float newTimeScale = Time.timeScale + 2.5f * Time.deltaTime;
            newTimeScale = newTimeScale > 1 ? 1 : newTimeScale;
            Time.timeScale = newTimeScale;

            Debug.LogWarning(m_mainCamera.transform.position.x + "    " + m_mainCamera.transform.position.y + "  " + m_mainCamera.transform.position.z+"    "+Time.timeScale);
        }

        if (Input.GetKeyDown (KeyCode.A))
        {
            //瞄准开始 
            m_gunController.GetComponent<GunToAimTween>().Play(0.7f,m_gunCamera,redDot.transform);
            m_redDotCamera.GetComponent<Jun_TweenRuntime>().Play();
            m_mainCamera.GetComponent<Jun_TweenRuntime>().animationTime = 0.7f;
            // The main camera zooms from the standard field of view to 32 over 0.7, the same
            // length as the gun tween.
            m_mainCamera.GetComponent<Jun_TweenRuntime>().SetFirstTweenValue(standFieldOfView,32);
            m_mainCamera.GetComponent<Jun_TweenRuntime>().Play();

            m_gunCamera.GetComponent<Jun_TweenRuntime>().Play();
        }

        if (Input.GetMouseButtonUp(0))
        {
            //取摄像机的前方200米为射线长度
            Vector3 forwardDir = m_mainCamera.transform.forward * 200;

            Ray ray = new Ray(m_mainCamera.transform.position, forwardDir);

            // Only hits[0] is used, and RaycastAll does not order its results, so they are sorted
            // nearest first. A shot that hits nothing creates no bullet.
            RaycastHit [] hits = Physics.RaycastAll(ray);
            System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));

            if (hits.Length > 0)
            {
                Debug.LogError(hits[0].point);

                GameObject newBullet = GameObject.Instantiate(bullet);

                newBullet.gameObject.SetActive(true);

                newBullet.transform.position = firePosition.position;

                //让子弹对准 瞄准到的物体的初始位置[hits[0].point]

                newBullet.transform.LookAt(hits[0].point);

                currentFireBullet = newBullet;

                Jun_PositionTween newBulletJunPosInfo = newBullet.GetComponent<Jun_PositionTween>();

                // Registered before Play, so the callback is in place before the flight starts. It
                // captures hits and newBullet from this click.
                newBulletJunPosInfo.AddOnFinished(() => {

                    isStart = false;

                    Debug.LogError("FinishMoving");

                    GameObject.Destroy(newBullet,0.1f);

                    currentFireBullet = null;

                    ///进入复位视野

                    //复位之前  设置视野移动过去的动画 设置动画时间

                    float distance = Vector3.Distance(m_mainCamera.transform.position, hits[0].point);

                    // Target field of view shrinks with distance. At 51 units, it is 5.
                    float targetFieldOfView = 255 / distance;

                    // Zoom speed is 150 degrees per second of tween time, so a zoom from 70 to 5
                    // lasts 65/150, about 0.43. The restore waits 1.5 longer than the zoom.
                    float animationTime = (m_mainCamera.fieldOfView - targetFieldOfView) / 150f;
                    m_mainCamera.GetComponent<Jun_TweenRuntime>().animationTime = animationTime;
                    m_mainCamera.GetComponent<Jun_TweenRuntime>().SetFirstTweenValue(m_mainCamera.fieldOfView,targetFieldOfView);
                    m_mainCamera.GetComponent<Jun_TweenRuntime>().Play();

                    StartCoroutine(RestoreAimingState(animationTime+1.5f));
                });
                //设置子弹运动方式 
                {
                    newBulletJunPosInfo.fromVector = firePosition.position;
                    newBulletJunPosInfo.toVector = hits[0].point;

                    float flightDistance = Vector3.Distance(firePosition.position, hits[0].point);

                    // Flight time grows with distance at 70 units per second, so a 140-unit shot
                    // lasts 2.
                    newBulletJunPosInfo.animationTime = flightDistance / 70;

                    newBulletJunPosInfo.Play();

                    Debug.LogError(flightDistance + "      " + newBulletJunPosInfo.animationTime);
                }

                
                //进入飞行状态 , 在 子弹隐藏的地方  重置状态

                //获取可以进入漫游的摄像机高度
                //时间慢放
                Time.timeScale = 0.01f;
                Debug.LogError("BulletFlySetStatus");
                Vector3 pos = firePosition.position;
                int direction = -1;
                //开始切换摄像机
                //镜像确定摄像机飞行的高度
                Vector3 worldPos = new Vector3(pos.x,pos.y,pos.z) + Vector3.left * 0.6f + Vector3.forward * 1f + Vector3.up * 0.6f;
                if (direction > 0)
                {
                    //从右边飞出的
                    Time.timeScale = 0.03f;
                    worldPos = new Vector3(pos.x, pos.y , pos.z) + Vector3.left * 0.3f + Vector3.up * 0.3f - Vector3.forward * 0.4f;
                }

                //切换 mianCamera 与guncamera 的绘制位置

                m_gunCamera.enabled = false;
               

                // The gun camera has just stopped rendering, so only the main camera shows the
                // flight. RestoreAimingState turns it back on.
                m_mainCamera.transform.position = worldPos;

                //摄像机的视角变为枪的视场角
                m_mainCamera.fieldOfView = standFieldOfView;

                Debug.LogError(m_mainCamera.transform.position);

                // Set last, after the bullet and camera are in place, so the next Update already
                // has a bullet to follow.
                isStart = true;
            }
        }

        if (currentFireBullet != null)
        {
            Debug.LogError(currentFireBullet.transform.position.x + " " + currentFireBullet.transform.position.y + "  " + currentFireBullet.transform.position.z);
        }

    }

    IEnumerator RestoreAimingState(float time)
    {
        // WaitForSeconds uses scaled time, so any slow motion still in effect stretches this wait.
        yield return new WaitForSeconds(time);

        isStart = false;

        Time.timeScale = 1f;

        m_gunCamera.enabled = true;

        m_mainCamera.GetComponent<Jun_TweenRuntime>().enabled = false;
        m_mainCamera.fieldOfView = standFieldOfView;

        // Local zero puts the main camera back at its parent's origin and orientation.
        m_mainCamera.transform.localPosition = Vector3.zero;
        m_mainCamera.transform.localEulerAngles = Vector3.zero;

        m_gunCamera.GetComponent<Jun_TweenRuntime>().enabled = false;
        m_gunCamera.fieldOfView = standFieldOfView;

        m_redDotCamera.GetComponent<Jun_TweenRuntime>().enabled = false;
        // The red-dot camera takes back the start rotation of its first tween.
        m_redDotCamera.transform.localEulerAngles = m_redDotCamera.GetComponent<Jun_TweenRuntime>().firstTween.fromVector;
        

        m_gunController.GetComponent<GunToAimTween>().ResetPoses();//还原武器状态


    }

    IEnumerator DelayedStartBulletFollow()
    {
        yield return new WaitForSeconds(0.01f);
        isStart = true;
    }


}
