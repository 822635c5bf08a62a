/*
 * Boss skill that places a row of lightning strikes stepping out from the king along its facing
 * direction. Skill seeds the strike point at the king's x, the player's ground line and one unit
 * below the player's z. Update_Skill plays the cast animation, then creates one bolt through
 * CreateLightning on each pass through step 1 until lightningCount bolts exist. It returns to WAIT
 * once the closing animation finishes.
 */
using UnityEngine;

public class EnemySkeletonKing : EnemyBase
{
    public GameObject lightningPrefab;
    public int        lightningCount;

    
    private int     _createCount;
    private Vector3 _createPos = Vector3.one;

    protected override void Update_Skill()
    {
        base.Update_Skill();

        if (isSkill == false) return;

        _skillTime += Time.deltaTime;

        switch(_skillStep)
        {
            case 0:
                if (_skillTime >= 0.5f)
                {
                    animator.SetInteger("SkillIndex", 1);

                    SetSkillStep(1);
                }
                break;

            case 1:
                if (_skillTime >= 0.8f)
                {
                    CreateLightning();
                    // CreateLightning increments _createCount, so this count includes the bolt
                    // just made.
                    if (_createCount >= lightningCount)
                    {
                        animator.SetInteger("SkillIndex", 2);

                        SetSkillStep(2);
                    }
                    else
                    {
                        SetSkillStep(1);
                    }
                }
                break;

            case 2:
                if (_skillTime >= 0.1f)
                {
                    AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
                    if (info.normalizedTime >= 0.99f)
                    {
                        isSkill = false;
                        _skillTime = 0.0f;
                        SetSkillStep(0);

                        SetState(EnemyBase.State.WAIT);
                    }
                }
                break;
        }
    }

    private void CreateLightning()
    {
        // Strikes are spread evenly across skillRange: with range 300, 5 bolts and direction.x 1,
        // each lands 60 further out, the first at +60 and the last at +300.
        float gap = skillRange / lightningCount;
        _createPos.x += direction.x * gap;

        GameObject lightning = (GameObject)GameObject.Instantiate(lightningPrefab);
        // Parented beside the king, not under it, so a placed bolt does not move with the king.
        lightning.transform.parent = this.transform.parent;
        lightning.transform.position = _createPos;

        AttackInfo info = lightning.GetComponent<AttackInfo>();
        info.attackType = AttackInfo.AttakType.ATTACK;
        // Damage origin is the king's position, not the bolt's.
        info.position = this.transform.position;
        info.attack = attack.value * 2.0f;

        GameManager.I.gameShake.Shake(Vector3.zero, new Vector3(5.0f, 5.0f, 0.0f), 1.0f);
        SoundManager.I.PlaySound("FX_Attack03");

        _createCount += 1;
    }

    public override void Skill()
    {
        base.Skill();

        if (isSkill == false) return;

        _createCount = 0;
        // The whole vector is replaced, so the x offset from the previous cast does not carry
        // over.
        _createPos = this.transform.position;
        _createPos.y = GameManager.I.player.physicsObject.groundYPos;

        // Puts the bolts one unit less in z than the player.
        _createPos.z = GameManager.I.player.transform.position.z - 1.0f;
        
    }
}
