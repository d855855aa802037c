using UnityEngine;

/// <summary>
/// Trigger on a monster's attack volume that applies that monster's current skill damage to the
/// hero.
/// </summary>
public class MonsterAtkCollider : MonoBehaviour {

	public MonsterController m_mobCtrl;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void OnTriggerEnter(Collider other)
	{
		Debug.Log (other.gameObject.name);
		// Contact only counts while the monster's attack window is open.
		if (m_mobCtrl.m_bActiveAtkCollision == false) {
			return;
		}
		
		// Only objects on the hero's layer take the hit.
		if (other.gameObject.layer == (int)E_LAYER_KIND.HERO) {
			HeroController.GetClass().AddDamage(m_mobCtrl.GetNowMonsterSkillInfo().m_fAtkPower,true);
		}
	}
}
