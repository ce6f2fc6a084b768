/*
 * Builds on the Pool base class to place pooled enemies. A coroutine places one enemy every
 * spawnEverySec seconds at a fixed or random height. It stops after pooledAmmount passes, or keeps
 * going while spawnInfinity is set and the component is enabled. When the run ends, the spawner
 * deactivates itself, after a delay of dieInSec when it parents its enemies. OnEnable restarts the
 * run after the first Start.
 */
using UnityEngine;
using System.Collections;

public class IndividualEnemySpawner : Pool
{
    public float spawnEverySec;
    public bool spawnInfinity;
    public float Ymin;
    public float Ymax;
    public bool SpawnerIsParent;
    public bool zerroPozition;
    public float dieInSec = 10f;

    bool isStarted;
    int maxItems = 10;

    void Start()
    {
        base.Start();
        // The limit on spawn passes equals the pool size set in the base class.
        this.maxItems = this.pooledAmmount;

        if (zerroPozition)
        {
            this.transform.position = new Vector3(Camera.main.transform.position.x, 0, 0);
        }


        StartCoroutine(spawn());
        // This is set only after the first coroutine starts. Unity calls OnEnable before Start, so
        // first activation does not launch a second run.
        isStarted = true;
    }

    void OnEnable()
    {
        if (isStarted)
        {

            if (zerroPozition)
            {
                this.transform.position = new Vector3(Camera.main.transform.position.x, 0, 0);
            }
            StartCoroutine(spawn());
        }
    }

    System.Collections.IEnumerator spawn()
    {
        int currentItem = 0;
        // currentItem counts every pass, including passes that were skipped while
        // CampainEnemy.stop is set.
        while (currentItem < maxItems || (spawnInfinity && this.enabled))
        {
            if(!CampainEnemy.stop)
                spawnNext();
            yield return new WaitForSeconds(spawnEverySec);
            currentItem++;
        }
        if (SpawnerIsParent)
        {
            // Deactivating this object also hides any enemies parented to it, so the delay keeps
            // them running for dieInSec seconds.
            this.Invoke("Die", dieInSec);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    public void spawnNext()
    {
        Vector3 pos = this.transform.position;
        // Equal bounds give a fixed height. Otherwise a float Random.Range picks a height between
        // Ymin and Ymax, both ends included.
        if (Ymin != Ymax)
        {
            pos.y = UnityEngine.Random.Range(Ymin, Ymax);
        }
        else {
            pos.y = Ymin;
        }
        GameObject enemy = null;

        if (random)
        {
            enemy = getRandomObject(this.transform);
        }
        else
        {
            enemy = getObject(this.transform);
        }
        if (enemy != null)
        {   
            enemy.transform.position = pos;
            if (SpawnerIsParent)
            {
                enemy.transform.SetParent(this.transform, true);
            }
        }
    }

    void Die()
    {
        this.gameObject.SetActive(false);
    }


}
