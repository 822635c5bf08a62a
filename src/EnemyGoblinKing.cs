/*
 * Runs a leap-and-slam special attack as a four-step state machine that Update_Skill advances each
 * frame. When the base class starts the skill, Skill turns physics off so the king can rise under
 * direct position control, and primes the attack point's AttackInfo with double attack. The king
 * rises, hangs at the top, hands back to physics to fall, then waits for the landing animation
 * before returning to WAIT. Until the landing step it drifts horizontally toward the player.
 */
using UnityEngine;

public class EnemyGoblinKing : EnemyBase
{
    protected override void Update_Skill()
    {
        base.Update_Skill();

        if (isSkill == false) return;

        _skillTime += Time.deltaTime;

        Vector3 pos = this.transform.position;

        switch(_skillStep)
        {
            case 0:
                // After a 0.1 s delay the king climbs 1500 units per second and is clamped at y =
                // 900; from y = 360 that takes about 0.36 s.
                if (_skillTime >= 0.1f)
                {
                    pos.y += Time.deltaTime * 1500.0f;
                    if (pos.y > 900.0f)
                    {
                        pos.y = 900.0f;
                        SetSkillStep(1);
                    }
                }
                break;

            case 1:
                // Hover for 3 s of skill time, then give position back to the physics object; step
                // 2 waits for it to report ground contact.
                if (_skillTime >= 3.0f)
                {
                    this.physicsObject.enabled = true;
                    
                    animator.SetInteger("SkillIndex", 1);

                    SetSkillStep(2);
                }
                break;

            case 2:
                // Shake and impact sound fire once, because the step advances in the same frame.
                if (this.physicsObject.IsGround() == true)
                {
                    GameManager.I.gameShake.Shake(Vector3.zero, new Vector3(5.0f, 5.0f, 0.0f), 1.0f);
                    SoundManager.I.PlaySound("FX_Attack03");
                    
                    animator.SetInteger("SkillIndex", 2);

                    SetSkillStep(3);
                }
                break;

            case 3:
                if (_skillTime >= 0.1f)
                {
                    AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
                    // normalizedTime reaches 1 when the current state's clip has played once, so
                    // 0.99 ends the skill just before that.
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

        // In steps 0 to 2, the king moves toward the player at 300 units per second when outside a
        // 5 unit band on either side of them, and holds x inside it.
        if (_skillStep < 3)
        {
            if (pos.x < GameManager.I.player.transform.position.x - 5.0f)
            {
                pos.x += Time.deltaTime * 300.0f;
            }
            else if (pos.x > GameManager.I.player.transform.position.x + 5.0f)
            {
                pos.x -= Time.deltaTime * 300.0f;
            }
        }

        // pos is written back every frame; in step 2 its y was read from the transform this frame,
        // so the physics-driven fall is kept.
        this.transform.position = pos;
    }


    public override void Skill()
    {
        base.Skill();

        if (isSkill == false) return;

        // Off so the scripted climb in Update_Skill drives y; step 1 turns it back on.
        this.physicsObject.enabled = false;

        AttackInfo info = attackPoint.GetComponent<AttackInfo>();
        info.attackType = AttackInfo.AttakType.ATTACK;
        // The attack origin is taken at skill start, before the king leaves the ground.
        info.position = this.transform.position;
        info.attack = attack.value * 2.0f;
    }
}
