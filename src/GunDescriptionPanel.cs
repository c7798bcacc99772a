/*
 * Shows the damage and attack rate of the gun nearest the player while any object on the gun layer
 * lies within detectGunRadius; otherwise the last values stay on screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunDescriptionPanel : MonoBehaviour {

	public Text AttackRate;
	public Text Damage;

	private PlayerController player;
    private Transform closestGun;

    public bool IsGunAround;
	[SerializeField]
	private float detectGunRadius;
	[SerializeField]
	private LayerMask whatIsGun;
	
	void Awake () 
	{
		// Placeholder values shown until a gun is first detected.
		Damage.text = "3";
		AttackRate.text = "2";
	}
	
	void Start () 
	{
		player = FindObjectOfType<PlayerController>();
	}
	
	void Update () 
	{
		IsGunAround = Physics2D.OverlapCircle (player.transform.position, detectGunRadius, whatIsGun);
		
		if(IsGunAround)
		{
			GameObject[] availableGuns = GameObject.FindGameObjectsWithTag("Gun");
			float minDist = Mathf.Infinity;
			Vector3 currentPos = player.transform.position;
			foreach(GameObject go in availableGuns)
			{
				Vector3 diff = go.transform.position - currentPos;
				// Squared distance keeps the same order as true distance without a square root.
				// The search covers every object tagged "Gun", not only those inside the radius.
				float curDist = diff.sqrMagnitude;
				if(curDist < minDist)
				{
					closestGun = go.transform;
					minDist = curDist;
					if(closestGun.GetComponent<Gun>() != null)
					{
						Damage.text = closestGun.GetComponent<Gun>().bulletDamage.ToString();
						AttackRate.text =  closestGun.GetComponent<Gun>().attackRate.ToString();
					}
				}
			}
		}
	}
}
