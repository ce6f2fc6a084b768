/*
 * Handles the player plane's input, firing and weapon loadout. Start registers this object as
 * GameManager.player and sets horizontal limits at 90% of the camera's half-width. Each Update
 * reads the first touch or the mouse. After the level ends, control passes to Landing. Otherwise a
 * press stores the offset between the plane and the pointer, and a held press fires every active
 * weapon and drags the plane toward the pointer within bounds. SetWeapon switches loadouts by
 * index.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public PlayerShoot MachineGun;
    public PlayerShoot SecondMachineGun;
    public PlayerShoot Gun;
    public PlayerShoot rokets;
    public GameObject Bomber;
    public GameObject BomberGFX;

    public GameObject alias1;
    public GameObject alias2;
    public PlayerShoot alias1Machinegun;
    public PlayerShoot alias2Machinegun;

    public bool controlByAcsellerometr = true;
    float minXPosition;
    float maxXPosition;
    float playerMinY = -1f;
    /// <summary>
    /// The vertical limits are fixed. Like the horizontal ones, they are checked against
    /// localPosition, not world position.
    /// </summary>
    float minYPosition = -6f;
    float maxYPosition = 9.5f;

    float dx, dy;

    void Start()
    {
        GameManager.player = this.gameObject;

        // With an orthographic size of 5 and an aspect of 16/9, the half-width is about 8.89, so x
        // is limited to roughly -8.0..8.0.
        minXPosition = Camera.main.orthographicSize * Camera.main.aspect * -0.9f;
        maxXPosition = Camera.main.orthographicSize * Camera.main.aspect * 0.9f;
    }

    private Vector3 screenPoint;
    private Vector3 offset;

    Vector2 dxdy;
    Touch touchBegin;


    private Vector3 mousePosition = Vector3.zero;
    /// <summary>
    /// -1 means no finger has been captured. Otherwise it holds the id of the touch that started
    /// the drag.
    /// </summary>
    private int fingerID = -1; 

    void Update()
    {

        if (Input.touchCount > 0)
        {
            // Only the first touch is tracked, and it takes priority over the mouse position.
            mousePosition.x = Input.GetTouch(0).position.x;
            mousePosition.y = Input.GetTouch(0).position.y;
        }
        else
        {
            mousePosition.x = Input.mousePosition.x;
            mousePosition.y = Input.mousePosition.y;
        }


        if (GameManager.current.levelFinished)
        {
            this.GetComponent<Landing>().landing();
        }
        else
        {
            // Unity maps a single touch to mouse button 0 by default, so this branch covers both
            // touch and mouse input.
            if (Input.GetMouseButtonDown(0))
            {
                screenPoint = Camera.main.WorldToScreenPoint(this.gameObject.transform.position);
                // This world-space offset keeps the plane from jumping under the pointer. The drag
                // then moves the plane by the pointer's motion rather than to the pointer.
                offset = this.gameObject.transform.position - Camera.main.ScreenToWorldPoint(mousePosition);
                if (Input.touchCount > 0)
                {
                    fingerID = Input.GetTouch(0).fingerId;
                }
            }
            else
            {
                if(GameManager.playing)
                    if (Input.GetMouseButton(0))
                    {
                        // Only the finger that began the drag moves the plane. With no touches,
                        // the mouse drives it.
                        if ((Input.touchCount <= 0 || fingerID == Input.GetTouch(0).fingerId))
                        {
                            // Every frame in which the drag is held during play also fires the
                            // weapons.
                            this.shoot();

                            Vector3 curScreenPoint = Camera.main.ScreenToWorldPoint(mousePosition) + offset;

                            curScreenPoint.z = this.transform.position.z;
                            // dx and dy are the world distance from the plane to the pointer
                            // position plus the stored offset.
                            dy = curScreenPoint.y - this.transform.position.y;
                            dx = curScreenPoint.x - this.transform.position.x;

                            // Steps are clipped so the target stays inside the limits. For
                            // example, at y 9 with dy 1 and a maximum of 9.5, dy becomes 0.5.
                            if (this.transform.localPosition.y + dy > maxYPosition)
                            {
                                dy = maxYPosition - this.transform.localPosition.y;
                            }
                            else if (this.transform.localPosition.y + dy < minYPosition)
                            {
                                dy = minYPosition - this.transform.localPosition.y;
                            }

                            if (this.transform.localPosition.x + dx > maxXPosition)
                            {
                                dx = maxXPosition - this.transform.localPosition.x;
                            }
                            else if (this.transform.localPosition.x + dx < minXPosition)
                            {
                                dx = minXPosition - this.transform.localPosition.x;
                            }

                            // The plane moves half of the remaining gap each frame. With the
                            // pointer still, a gap of 2 units shrinks to 1, then 0.5, over the
                            // next frames.
                            this.transform.localPosition = Vector3.Lerp(this.transform.localPosition,
                                new Vector3(this.transform.localPosition.x + dx, this.transform.localPosition.y + dy, this.transform.localPosition.z), 0.5f);
                        }
                    }
            }
        }
    }

    private void shoot()
    {
        // A weapon fires only when its component is enabled and its object is active. The first
        // three weapons are used without null checks, so they must be assigned. The wingmen guns
        // and rockets may be null.
        if (MachineGun.isActiveAndEnabled)
        {
            MachineGun.playerShoot();
        }
        if (SecondMachineGun.isActiveAndEnabled)
        {
            SecondMachineGun.playerShoot();
        }
        if (Gun.isActiveAndEnabled)
        {
            Gun.playerShoot();
        }
        if(alias1Machinegun != null)
            if (alias1Machinegun.isActiveAndEnabled)
            {
                alias1Machinegun.playerShoot();
            }
        if (alias2Machinegun != null)
            if (alias2Machinegun.isActiveAndEnabled)
            {
                alias2Machinegun.playerShoot();
            }
        if (rokets != null)
            if (rokets.isActiveAndEnabled)
            {
                rokets.playerShoot();
            }
    }

    /// <summary>
    /// The cannon always gets rate 2, whatever firerate is passed. The rockets are left unchanged.
    /// </summary>
    public void setFireRate(int firerate)
    {
        MachineGun.setShootingRate(firerate);
        SecondMachineGun.setShootingRate(firerate);
        Gun.setShootingRate(2);

        if (alias1Machinegun != null)
            alias1Machinegun.setShootingRate(firerate);
        if (alias2Machinegun != null)
            alias2Machinegun.setShootingRate(firerate);
    }

    /// <summary>
    /// AmmoReload sends this to the player; each assigned weapon is refilled.
    /// </summary>
    public void ammoReload()
    {
        MachineGun.ammoReload();
        SecondMachineGun.ammoReload();
        Gun.ammoReload();
        if (rokets != null)
            rokets.ammoReload();
        if (alias1Machinegun != null)
            alias1Machinegun.ammoReload();
        if (alias2Machinegun != null)
            alias2Machinegun.ammoReload();
    }

    /// <summary>
    /// BombReload sends this to the player; it arms the bomber.
    /// </summary>
    public void bombReload()
    {
        // Arming the bomber goes through loadout index 4.
        SetWeapon(4);
    }

    /// <summary>
    /// Indexes 1 to 6 choose a loadout, and any other value does nothing. Cases 1 to 3 and 6 first
    /// turn off the main weapons, then enable the chosen set.
    /// </summary>
    public void SetWeapon(int index)
    {
        switch (index)
        {
            case 1:
                {
                    MachineGun.gameObject.SetActive(false);
                    SecondMachineGun.gameObject.SetActive(false);
                    Gun.gameObject.SetActive(false);
                    if(rokets!=null)
                        rokets.gameObject.SetActive(false);

                    if (alias1Machinegun != null && alias2Machinegun != null)
                    {
                        // Turning the wingmen guns off and then on again runs OnDisable and
                        // OnEnable on their components, even when the guns were already active.
                        alias1Machinegun.gameObject.SetActive(false);
                        alias2Machinegun.gameObject.SetActive(false);

                        alias1Machinegun.gameObject.SetActive(true);
                        alias2Machinegun.gameObject.SetActive(true);
                    }
                    // Index 1 gives the single machine gun, plus the wingmen guns when both are
                    // assigned.
                    MachineGun.gameObject.SetActive(true);
                    break;
                }
            case 2:
                {
                    MachineGun.gameObject.SetActive(false);
                    SecondMachineGun.gameObject.SetActive(false);
                    Gun.gameObject.SetActive(false);
                    if (rokets != null)
                        rokets.gameObject.SetActive(false);

                    MachineGun.gameObject.SetActive(true);
                    SecondMachineGun.gameObject.SetActive(true);
                    break;
                }
            case 3:
                {
                    MachineGun.gameObject.SetActive(false);
                    SecondMachineGun.gameObject.SetActive(false);
                    Gun.gameObject.SetActive(false);
                    if (rokets != null)
                        rokets.gameObject.SetActive(false);

                    Gun.gameObject.SetActive(true);
                    break;
                }
            case 4:
                {
                    // Index 4 adds the bomb without touching the guns and shows the bomb button.
                    BomberGFX.SetActive(true);
                    UImanager.current.btnBomb.SetActive (true);
                    break;
                }
            case 5:
                {
                    // Index 5 reactivates both wingmen with the same off-then-on toggle.
                    alias1.SetActive(false);
                    alias2.SetActive(false);
                    alias1.SetActive(true);
                    alias2.SetActive(true);
                    break;
                }
            case 6:
                {
                    MachineGun.gameObject.SetActive(false);
                    SecondMachineGun.gameObject.SetActive(false);
                    Gun.gameObject.SetActive(false);
                    // Index 6 uses rokets without a null check, so rockets must be assigned for
                    // this case.
                    rokets.gameObject.SetActive(false);
                    rokets.gameObject.SetActive(true);
                    break;
                }
        }
    }
}
