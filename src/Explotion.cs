/*
 * Applies a one-time blast as soon as the object starts. It rolls a damage value and plays a sound
 * if the main effect source is free. Then, for colliders on the layer mask within the radius whose
 * straight line from the centre is not blocked by an obstacle, it pushes each one that has a
 * Rigidbody2D and damages the Enemy targets among them.
 */
using UnityEngine;

public class Explotion : MonoBehaviour
{
    [SerializeField]
    private float radius = 1f;

    [SerializeField]
    private float power;

    public LayerMask layerMask;

    public LayerMask obstacleMask;

    public int maxHitPoints;
    public int minHitPoints;

    [HideInInspector]
    public int hitPoints;

    public AudioClip explotionSound;

    // Start is called before the first frame update
    void Start()
    {

        // Integer Random.Range excludes the max, so a min of 10 and a max of 20 give values from
        // 10 to 19.
        hitPoints = Random.Range(minHitPoints, maxHitPoints);
        Explode();
        
    }

   

    public int HitPoints
    {
        get
        {
            return hitPoints;
        }
    }

    private void Explode()
    {
        if (SoundManager.instance.efxSource.isPlaying == false)
        {
            SoundManager.instance.RandomizeSfx(explotionSound);
        }

        Collider2D[] overlaps = Physics2D.OverlapCircleAll(transform.position, radius, layerMask);

        foreach (Collider2D item in overlaps)
        {
            Transform t = item.transform;

            Vector3 dir = (t.position - transform.position).normalized;
            float dis = Vector3.Distance(transform.position, t.position);

            // A raycast that hits an obstacle-mask collider before the target shields that target
            // from both force and damage.
            if (Physics2D.Raycast(transform.position, dir, dis, obstacleMask))
            {
                continue;
            }

            Rigidbody2D r = item.GetComponent<Rigidbody2D>();

            if (r != null)
            {
                Vector3 dirr = item.transform.position - transform.position;
                dirr.z = 0f;
                // Force points away from the centre in the XY plane, with a magnitude of 12 times
                // power regardless of distance.
                r.AddForce(dirr.normalized * 12f * power);


                if (item.GetComponent<Enemy>() != null)
                {
                    if (item.GetComponent<Enemy>().invincible == false)
                    {

                        item.GetComponent<Enemy>().EnemyHit(hitPoints);
                        GameObject hitPointGameObj = Instantiate(item.GetComponent<Enemy>().hitPoint, item.transform.position, item.transform.rotation);
                        Instantiate(item.GetComponent<Enemy>().bloodVFX, item.transform.position, item.transform.rotation);
                        hitPointGameObj.GetComponentInChildren<TextMesh>().text = "-" + hitPoints;
                    }

                    else if (item.GetComponentInChildren<Shield>() != null)
                    {
                        // Invincible enemies take the damage on a child Shield instead, and only
                        // when one exists. Otherwise they are only pushed.
                        item.GetComponentInChildren<Shield>().ShieldHit(hitPoints);
                        GameObject hitPoint = Instantiate(item.GetComponentInChildren<Shield>().hitPoint, item.transform.position, item.transform.rotation);
                        hitPoint.GetComponentInChildren<TextMesh>().text = "-" + hitPoints;
                    }

                }
            }
           
        }
    }
}
