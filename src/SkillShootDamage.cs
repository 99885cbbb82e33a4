/*
 * On its first frame, sends SkillDamage to every object tagged Monster within 2 units of this
 * object; isDamage keeps later frames from hitting again.
 */
using UnityEngine;

public class SkillShootDamage : MonoBehaviour {

    private bool isDamage = false;
	
	// Update is called once per frame
	void Update ()
    {
        if (!isDamage)
        {
            isDamage = true;
            AreaAttack();
        }
	}

    public void AreaAttack()
    {
        foreach (GameObject monsters in GameObject.FindGameObjectsWithTag("Monster"))
        {
            float distance = Vector3.Distance(transform.position, monsters.transform.position);
            if(distance < 2)
            {
                monsters.SendMessage("SkillDamage");
            }
        }
    }
}
