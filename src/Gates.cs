/*
 * Drives a gate's animator. Every fifth frame it checks for a whoIsSomeone collider within 5 units
 * and, if the gate is unlocked, sets isOpening. Trigger contact by objects tagged PlayerTrigger or
 * Enemy also sets isOpening and holds isOpened. Locking turns the gate into a Walls-tagged
 * obstacle on layer 13 and clears isOpening, while unlocking only restores the tag and layer.
 */
using UnityEngine;

public class Gates : MonoBehaviour
{

    private Animator myAnim;


    public bool gateLocked;

    public int gateNumber;

    public AudioClip locked;

    public AudioClip opening;

    private SpriteRenderer spriteRenderer;

    public GameObject gateMarker;

    private IteractController iteractController;

    public bool IsSomeoneAround;

    public LayerMask whoIsSomeone;

    private int interval = 5;

    // Start is called before the first frame update

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.sortingOrder = 3;

        myAnim = GetComponent<Animator>();
        gameObject.GetComponentInChildren<TextMesh>().fontSize = 45;
        iteractController = FindObjectOfType<IteractController>();
       

    }

    private void Update()
    {
        // The overlap is sampled every fifth frame, so IsSomeoneAround keeps the last result
        // between checks.
        if (Time.frameCount % interval == 0)
        {
            IsSomeoneAround = Physics2D.OverlapCircle(transform.position, 5f, whoIsSomeone);
        }

        // Nothing here clears isOpening when nobody is around; only lockedDoor sets it back to
        // false.
        if (IsSomeoneAround == true && gateLocked == false)
        {



            myAnim.SetBool("isOpening", true);


        }

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "PlayerTrigger" || other.tag == "Enemy")
        {


            if (gateLocked == false)
            {
                myAnim.SetBool("isOpening", true);
            }
           
        }

    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "PlayerTrigger" || other.tag == "Enemy")
        {

            if (gateLocked == false)
            {
                // Set on every frame of contact, so isOpened stays true until a tagged collider
                // leaves.
                myAnim.SetBool("isOpened", true);
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "PlayerTrigger" || other.tag == "Enemy")
        {


            if (gateLocked == false)
            {
                myAnim.SetBool("isOpened", false);
            }
            
        }
    }

   



    public void unlockedDoor()
    {

        gameObject.tag = "Untagged";
        // Layer 0 is Unity's Default layer. The animator bools are left unchanged.
        gameObject.layer = 0;

    }

    public void lockedDoor()
    {

        gameObject.tag = "Walls";
        gameObject.layer = 13;

        myAnim.SetBool("isOpening", false);

    }

    public void lockingDoor() { myAnim.SetBool("isOpened", false); }

    public void gatesSound()
    {
        if (SoundManager.instance.efxSource.isPlaying == false)
        {
        SoundManager.instance.RandomizeSfx(opening);
        }

    }
}
