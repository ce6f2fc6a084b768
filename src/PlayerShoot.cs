/*
 * Fires pooled bullets on request, limited by a minimum interval between shots and a finite ammo
 * count, and updates the ammo bar. Fire rate and ammo are scaled once at wake-up by upgrade
 * multipliers read from PlayerPrefs.
 */
using UnityEngine;

public class PlayerShoot : MonoBehaviour {
	public int maxAmmo;
	public float initialFIRERATE=5.0f;
	public bool useAmmoBar = true;
	float shootingRate;
	int ammo;
	Animator animator;
	public Pool bulletsPool;
	float lastShotTime;

	void Awake()
	{
		// The multipliers are 1 + level/10 as Purchaser writes them, so upgrade level 3 turns 5
		// shots per second into 6.5.
		initialFIRERATE *= PlayerPrefs.GetFloat(Purchaser.kProductIDFireRate);
		maxAmmo = (int)(maxAmmo * PlayerPrefs.GetFloat(Purchaser.kProductIDAmmo));
	}

	// Use this for initialization
	void Start () {
		setShootingRate (initialFIRERATE);
		animator = transform.GetComponent<Animator>();
		if(animator == null){
			Debug.LogError ("Didn't find PlayerShoot animator!");
		}
	}

	void OnEnable(){
		ammo = maxAmmo;
		setShootingRate (initialFIRERATE);
	}

	public void playerShoot () {
		if( ( Time.time - lastShotTime ) > shootingRate && !GameManager.dead && GameManager.playing){
			lastShotTime = Time.time;
			shoot_the_bullet ();
			ammo--;
			if( useAmmoBar ){
				UImanager.current.ammoBar.SetAmmmo ( (float)ammo/(float)maxAmmo );
			}
			if(ammo <= 0){
				GameManager.player.GetComponent<PlayerController>().SetWeapon (1);
			}
		}
	}

	public void ammoReload(){
		ammo = maxAmmo;
		if(useAmmoBar && isActiveAndEnabled && UImanager.current.ammoBar != null){
			UImanager.current.ammoBar.SetAmmmo ( 1.0f );
		}
	}

	void shoot_the_bullet(){
		bulletsPool.getObject (transform);
		animator.SetTrigger ("Fire");
	}

	public void setShootingRate(float fireRate){
		// Converts shots per second into seconds between shots, so 6.5 gives about 0.154 s.
		shootingRate = 1.0f / fireRate;
		ammoReload ();
	}

}
