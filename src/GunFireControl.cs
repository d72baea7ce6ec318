/*
 * Fires the player's shot and drives the camera that follows the bullet. Fire casts a ray along
 * the scene camera's forward plus scaled wind and sorts the hits by z. It hands them to a bullet
 * spawned from the prefab that SetBulletPrefab loads, so SetBulletPrefab must be called first.
 * PlayerFireFirstStep places and enables the follow camera, adding slow motion when
 * IsLAstBulletFire is set. Update keeps that camera aimed at the bullet and moves it once the
 * bullet is over 10 units away. PlayerFireThirdStep restores normal time, zooms the view and
 * starts GameManager's wait before the next shot.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class GunFireControl : MonoBehaviour
{
    public Transform _firePositionTrans;
    /// <summary>
    /// Null until SetBulletPrefab runs; Fire and NetworkPlayerFire both instantiate it.
    /// </summary>
    GameObject _bulletPrefab;

    [HideInInspector]
    public GameObject _bulletHitParticlePrefab;
    [HideInInspector]
    public Camera _sceneCamera;
    [HideInInspector]
    public Camera _followBulletMoveCamera;
    [HideInInspector]
    public Camera _gunScoperViewCamera;
    [HideInInspector]
    public Camera _gunCamera;

    Vector3 _targetPos;
    Vector3 _hitPoint;

    /// <summary>
    /// Set from outside through WindPower, then scaled in Fire before it is added to the aim
    /// direction.
    /// </summary>
    Vector3 _windPower = Vector3.zero;
    
    public Vector3 WindPower
    {
        get
        {
            return _windPower;
        }
        set
        {
            _windPower = value;
        }
    }

    /// <summary>
    /// Chooses the follow camera placement and slow motion in PlayerFireFirstStep; the C key
    /// toggles it in Update.
    /// </summary>
    bool _isLastBulletFire = false;

    public bool IsLAstBulletFire
    {
        get
        {
            return _isLastBulletFire;
        }
        set
        {
            _isLastBulletFire = value;
        }
    }

    public GunBullet currentFireBullet;
    int _needWaitFps = 1;

    float moveSpeed = 40f;

    /// <summary>
    /// Each AddTimeScale step raises Time.timeScale by this value times 0.02, that is by 0.07.
    /// </summary>
    float timeScaleAddSpeed = 3.5f;
    public bool _isStartCameraFollowMove = false;


    public float MoveSpeed
    {
        set { moveSpeed = value; }
        get { return moveSpeed; }
    }

	void Awake()
	{
        // The cameras are found by name among this object's descendants. The follow camera stays
        // off until a shot is fired.
        _sceneCamera = GameUtility.FindDeepChild<Camera>(gameObject, "MainCamera");
        _followBulletMoveCamera = GameUtility.FindDeepChild<Camera>(gameObject, "BulletCamera");
        _gunScoperViewCamera = GameUtility.FindDeepChild<Camera>(gameObject, "ScopeCamera");
        _gunCamera = GameUtility.FindDeepChild<Camera>(gameObject, "GunCamera");

        _followBulletMoveCamera.enabled = false;
    }

    public void Fire()
    {
        // Normal time is restored before the guard, so even a rejected call ends any slow motion.
        Time.timeScale = 1;

        // Allows only one shot at a time. This method sets the flag and leaves clearing it to
        // other code.
        if (GameManager.Instance._isFired)
        {
            return;
        }

        GameManager.Instance._isFired = true;

        Ray ray;

        // The wind factor starts at GameConfig.windPowerMax. For the weapon and the bullet, if its
        // attribute list has an element 1, that element divided by windPowerAddProportion is
        // subtracted. The factor is then floored at 0, so attributes can cancel wind but never
        // reverse it.
        float attributeMultiple = GameConfig.windPowerMax;
        if (GameManager.Instance.selfPlayer != null)
        {
            if (GameManager.Instance.selfPlayer.currentWeaponInfo._addAttributeNumList.Count > 1)
            {
                attributeMultiple -= GameManager.Instance.selfPlayer.currentWeaponInfo._addAttributeNumList[1] / GameConfig.windPowerAddProportion;
            }
            if (GameManager.Instance.selfPlayer.currentBulletInfo._addAttributeNumList.Count > 1)
            {
                attributeMultiple -= GameManager.Instance.selfPlayer.currentBulletInfo._addAttributeNumList[1] / GameConfig.windPowerAddProportion;
            }
        }
        attributeMultiple = attributeMultiple < 0f ? 0f : attributeMultiple;

        Vector3 windPower = _windPower * attributeMultiple;

        // Wind is added to a unit forward vector, so a wind component of 0.3 shifts the aim 0.3
        // units sideways per unit ahead; Ray normalizes the sum.
        Vector3 fireDir = _sceneCamera.transform.forward + windPower;
        ray = new Ray(_sceneCamera.transform.position, fireDir);
        // RaycastAll returns hits in no set order, so they are sorted before hits[0] is treated
        // as the first hit.
        RaycastHit[] hits = Physics.RaycastAll(ray);
        if (hits.Length > 0)
        {
            hits = SortByPosition(hits);

            _hitPoint = hits[0].point;
            // Speed is 1 plus 0.075 per point of element 0 from both attribute lists, capped at
            // 16; for example, 20 points give 2.5. Element 0 is read without a count check, so
            // both lists need at least one entry.
            float bulletSpeed = 1.0f;
            if (GameManager.Instance.selfPlayer != null)
            {
                bulletSpeed += 0.075f * (GameManager.Instance.selfPlayer.currentBulletInfo._addAttributeNumList[0] + GameManager.Instance.selfPlayer.currentWeaponInfo._addAttributeNumList[0]);
            }
            bulletSpeed = bulletSpeed > 16 ? 16f : bulletSpeed;

            Debug.Log(hits[0].transform.name);
                GameObject bulletObject = Instantiate(_bulletPrefab);
                bulletObject.gameObject.SetActive(true);

                bulletObject.transform.position = _firePositionTrans.transform.position;

                // The bullet receives every sorted hit, so it can pass through several targets in
                // z order.
                bulletObject.GetComponent<GunBullet>().SetHittedMessage(_firePositionTrans.transform.position, hits, bulletSpeed, this);

                _targetPos = _hitPoint;

                bulletObject.transform.LookAt(_targetPos);

                // Stored so Update can aim and move the follow camera toward this bullet.
                currentFireBullet = bulletObject.GetComponent<GunBullet>();

                if (GameManager.Instance != null)
                {
                    GameManager.Instance.PlayerFire(_hitPoint, _firePositionTrans.transform.position);
                    PlayerFireFirstStep(_firePositionTrans.transform.position);
                }
        }

        
        
        
        // The sound and the fire event run even when the ray hit nothing. The event with true
        // stops falling targets such as BallonTarget.
        AudioManager.instance.PlayEffect(SoundType.Sound_AK47Shoot);
        AudioManager.instance.StopLoopEffect();
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<bool>("On_PlayerFiredOrCanStartNextFire", true);
    }

    /// <summary>
    /// Replays another player's shot along a ray from the fire position toward the given point. It
    /// uses no wind, a fixed bullet speed of 1, no one-shot guard and no fire event.
    /// </summary>
    public void NetworkPlayerFire(Vector3 targetPosition)
    {
        GameManager.Instance.ReducingFillAmountValueToZero();


        Ray ray;

        ray = new Ray(_firePositionTrans.transform.position, targetPosition - _firePositionTrans.transform.position);
        RaycastHit[] hits = Physics.RaycastAll(ray);
        if (hits.Length > 0)
        {
            hits = SortByPosition(hits);

            float bulletSpeed = 1.0f;
            GameObject bulletObject = Instantiate(_bulletPrefab);
            bulletObject.gameObject.SetActive(true);

            bulletObject.transform.position = _firePositionTrans.transform.position;

            bulletObject.GetComponent<GunBullet>().SetHittedMessage(_firePositionTrans.transform.position, hits, bulletSpeed, this);

            _targetPos = hits[0].point;

            bulletObject.transform.LookAt(_targetPos);

            currentFireBullet = bulletObject.GetComponent<GunBullet>();

            if (GameManager.Instance != null)
            {
                _hitPoint = hits[0].point;
                GameManager.Instance.PlayerFire(_hitPoint, _firePositionTrans.transform.position);
                PlayerFireFirstStep(_firePositionTrans.transform.position);
            }
        }
        AudioManager.instance.PlayEffect(SoundType.Sound_AK47Shoot);
    }

    #region WeaponAPI 

    /// <summary>
    /// 设置子弹prefab，来自资源路径
    /// </summary>
    /// <param name="itemId"></param>
    public void SetBulletPrefab(int itemId)
    {
        // Assets are looked up by name, so item 3 loads "Bullet3" and "BulletHitParticle3".
        _bulletPrefab = ResourceManager.GetInstance().GetGameBulletItem("Bullet" + itemId);
        _bulletHitParticlePrefab = ResourceManager.GetInstance().GetGameBulletHitPaticle("BulletHitParticle" + itemId);
    }

    public void PlayerFireFirstStep(Vector3 firePos)
    {

		
        // Clears the follow flag, so Update waits until the new bullet is 10 units away before
        // moving the camera.
        _isStartCameraFollowMove = false;
        _needWaitFps = 1;

        Vector3 followBulletMoveCameraPos = Vector3.zero;
        if (IsLAstBulletFire)
        {
             // Offsets run along world axes from the fire position. Here they are left 2.34, up
             // 1.65 and forward 1.6; otherwise they are left 1.62, up 0.6 and back 1.8.
             followBulletMoveCameraPos = new Vector3(firePos.x, firePos.y, firePos.z)+  (Vector3.left * 2.34f) + (Vector3.up * 1.65f) + (Vector3.forward * 1.6f);

            //设置慢速时间缩放
            Time.timeScale = 0.01f;
            // Invoke runs on scaled time, so at a time scale of 0.01 the first step comes after
            // about one real second. The scale then goes 0.08, 0.15 and so on, and the fifteenth
            // step clamps it to 1, which ends the chain.
            Invoke("AddTimeScale", 0.01f);

        }
        else
        {
             followBulletMoveCameraPos = new Vector3(firePos.x, firePos.y, firePos.z)  + (Vector3.left * 1.62f) + (Vector3.up * 0.6f) -(Vector3.forward*1.8f);


        }

        _followBulletMoveCamera.transform.position = followBulletMoveCameraPos;
        // The FOV tween is switched off and the view reset to 45, so PlayerFireThirdStep can tween
        // from a known value.
        _followBulletMoveCamera.GetComponent<Jun_TweenRuntime>().enabled = false;
        _followBulletMoveCamera.fieldOfView = 45f;

        _followBulletMoveCamera.enabled = true;
    }

    void AddTimeScale()
    {
        float newTimeScale = (Time.timeScale) + timeScaleAddSpeed  * 0.02f;

        newTimeScale = newTimeScale > 1 ? 1 : newTimeScale;

        Time.timeScale = newTimeScale;

        if (newTimeScale < 1)
        {
            Invoke("AddTimeScale", 0.01f);
        }
    }


    void PlayerFireSecondStep()
    {
        Vector3 bulletPos = currentFireBullet.transform.position;
        // Moves realSpeed divided by 1.1 per frame, slightly slower than the bullet; a speed of
        // 0.8 gives about 0.73.
        Vector3 moveDir = Vector3.forward * (currentFireBullet.realSpeed / 1.1f);

        // While the bullet is behind the camera in z, the camera moves along world forward.
        // Otherwise it moves along its own forward, which LookAt in Update keeps pointed at the
        // bullet.
        if (bulletPos.z < _followBulletMoveCamera.transform.position.z)
        {
            _followBulletMoveCamera.transform.Translate(moveDir, Space.World);
        }
        else
        {
            _followBulletMoveCamera.transform.Translate(moveDir, Space.Self);
        }
    }

    public void PlayerFireThirdStep()
    {
        // Pending slow-motion steps are cancelled, so none runs after time is set back to 1.
        CancelInvoke("AddTimeScale");
        Time.timeScale = 1f;
        float distance = Vector3.Distance(_followBulletMoveCamera.transform.position, _hitPoint);
        // The target view narrows with distance as 250 divided by it, floored at 13. At 10 units
        // it is 25; at 25 units it is 10, raised to 13.
        float targetFieldOfView = 250 / distance;
        Debug.Log(targetFieldOfView + " start fieldOfView ");
        targetFieldOfView = targetFieldOfView < 13 ? 13 : targetFieldOfView;

        float animTime = (_followBulletMoveCamera.fieldOfView - targetFieldOfView) / 100;
        animTime = 0.5f;
        _followBulletMoveCamera.GetComponent<Jun_TweenRuntime>().enabled = true;
        _followBulletMoveCamera.GetComponent<Jun_TweenRuntime>().animationTime = animTime;

        _followBulletMoveCamera.GetComponent<Jun_TweenRuntime>().SetFirstTweenValue(_followBulletMoveCamera.fieldOfView, targetFieldOfView);
        _followBulletMoveCamera.GetComponent<Jun_TweenRuntime>().Play();
        Debug.Log("ShowHitPos targetFieldOfView" + targetFieldOfView);

        // The next shot is allowed only after the 0.5 second zoom plus 1.5 seconds, 2 seconds in
        // all.
        StartCoroutine(GameManager.Instance.WaitForNextFire(animTime + 1.5f));
    }

    /// <summary>
    /// 前期准备
    /// </summary>
    public void PlayerPrepareForShooting(float targetCameraFOV)
    {
        // Tweens the scene camera from the configured default FOV to the requested one, and plays
        // the scope and gun camera tweens with their configured values.
        _sceneCamera.GetComponent<Jun_TweenRuntime>().SetFirstTweenValue(GameConfig.sceneCameraFOV, targetCameraFOV);
        _sceneCamera.GetComponent<Jun_TweenRuntime>().Play();

        _gunScoperViewCamera.GetComponent<Jun_TweenRuntime>().enabled = true;
        _gunScoperViewCamera.GetComponent<Jun_TweenRuntime>().Play();

        _gunCamera.GetComponent<Jun_TweenRuntime>().enabled = true;
        _gunCamera.GetComponent<Jun_TweenRuntime>().Play();
    }

    public void ResetPlayer()
    {
        // Undoes PlayerPrepareForShooting: the tweens are switched off and the scene camera FOV is
        // restored through CameraAnimation. The gun FOV goes back to 70, the scope angles return
        // to their tween's start value, and the follow camera is hidden.
        _sceneCamera.GetComponent<Jun_TweenRuntime>().enabled = false;
        gameObject.GetComponent<CameraAnimation>().ResumeSceneCameraFov();

        _gunCamera.GetComponent<Jun_TweenRuntime>().enabled = false;
        _gunCamera.fieldOfView = 70f;

        _gunScoperViewCamera.GetComponent<Jun_TweenRuntime>().enabled = false;
        _gunScoperViewCamera.transform.localEulerAngles = _gunScoperViewCamera.GetComponent<Jun_TweenRuntime>().firstTween.fromVector;

        _followBulletMoveCamera.enabled = false;
    }

    public void SetNetworkPlayerGunCamera()
    {
        // Fixed gun camera placement for a networked player, with its FOV tween set to run from 70
        // to 35.
        _gunCamera.transform.localPosition = new Vector3(-0.204f, 0.172f, 0.825f);
        _gunCamera.GetComponent<Jun_TweenRuntime>().SetFirstTweenValue(70f, 35f);
    }

    #endregion

    void Update()
    {
        // In Unity a destroyed bullet compares equal to null, so tracking stops once the bullet's
        // flight ends.
        if (currentFireBullet != null)
        {
            Vector3 bulletPos = currentFireBullet.transform.position;
            _followBulletMoveCamera.transform.LookAt(bulletPos);
            // Once set, the flag stays on until the next PlayerFireFirstStep clears it.
            if (Vector3.Distance(_followBulletMoveCamera.transform.position, currentFireBullet.transform.position) > 10)
            {
                _isStartCameraFollowMove = true;
            }

            if(_isStartCameraFollowMove)
            {
                PlayerFireSecondStep();
            }


        }

        if(Input.GetKeyDown(KeyCode.C))
        {
            IsLAstBulletFire = !IsLAstBulletFire;
        }

    }


    /// <summary>
    /// Orders hits by ascending z of the hit point, which assumes the shot travels toward positive
    /// z. GunBullet's arrival test on z depends on this order.
    /// </summary>
    RaycastHit[] SortByPosition(RaycastHit[] hits)
    {
        List<RaycastHit> hitList = new List<RaycastHit>();
        foreach (RaycastHit h in hits)
        {
            hitList.Add(h);
        }

        hitList.Sort(delegate (RaycastHit hit, RaycastHit hit2) {
            return hit.point.z.CompareTo(hit2.point.z);
        });

        return hitList.ToArray();
    }

    public void CameraShake()
    {
        // Shakes the follow camera through its CameraShake component.
        _followBulletMoveCamera.GetComponent<CameraShake>().ToShake();
    }
}
