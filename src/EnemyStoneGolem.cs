/*
 * Charge attack. Skill records a start point and a target skillMoveDistance away horizontally
 * toward the player, and gives the attack point double damage. Update_Skill waits 0.5 s, then
 * slides the golem between the two points over skillMoveTime before returning to WAIT. Shake and
 * MoveShake are public effect methods; Shake also throws ten stone pieces out from the attack
 * point.
 */
using UnityEngine;

public class EnemyStoneGolem : EnemyBase
{
    public float skillMoveDistance;
    public float skillMoveTime;

    protected Vector3 _skillStartPos  = Vector3.zero;
    protected Vector3 _skillTargetPos = Vector3.zero;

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
                // rate_ is the skill timer as a fraction of skillMoveTime: a timer of 0.6 with
                // skillMoveTime 1.2 gives 0.5, the midpoint.
                float rate_ = _skillTime / skillMoveTime;
                if (rate_ < 1.0f)
                {
                    transform.position = Vector3.Lerp(_skillStartPos, _skillTargetPos, rate_);
                }
                else
                {
                    animator.SetInteger("SkillIndex", 2);

                    // Snap to the exact target, since the last Lerp frame can stop short of it.
                    transform.position = _skillTargetPos;

                    isSkill = false;
                    _skillTime = 0.0f;

                    SetSkillStep(0);

                    SetState(EnemyBase.State.WAIT);
                }
                break;
        }
    }

    public override void Skill()
    {
        base.Skill();

        if (isSkill == false) return;
        
		Vector3 dir_ = GameManager.I.player.transform.position - transform.position;

        _skillStartPos  = transform.position;
        // Mathf.Sign returns 1 for 0, so a player at the same x sends the golem right.
        _skillTargetPos = transform.position + new Vector3(Mathf.Sign(dir_.x) * skillMoveDistance, 0.0f, 0.0f);

        AttackInfo info = attackPoint.GetComponent<AttackInfo>();
        info.attackType = AttackInfo.AttakType.ATTACK;
        info.position = transform.position;
        info.attack = attack.value * 2.0f;
        
    }

    public void Shake()
    {
        GameManager.I.gameShake.Shake(Vector3.zero, new Vector3(5.0f, 5.0f, 0.0f), 1.0f);
        SoundManager.I.PlaySound("FX_Attack03");

        int max_ = 10;

        for (int i = 0; i < max_; i++)
        {
            // Integer Random.Range excludes its max, so this picks Stone1 or Stone2.
            int stone_ = 1 + Random.Range(0, 2);
            GameObject go = ObjectManager.I.CreateObject("Stone" + stone_.ToString());
            go.transform.parent = this.transform.parent;
            // t runs from 0 to 0.99 in 0.01 steps, so the scale ranges from 0.6 down to 0.204.
            go.transform.localScale = Vector3.Lerp(new Vector3(0.6f, 0.6f, 1.0f), new Vector3(0.2f, 0.2f, 1.0f), Random.Range(0, 100) * 0.01f);

            PhysicsObject physics = go.GetComponent<PhysicsObject>();
            // Random left or right, with an upward part of 1.5 to 2.9 before normalizing.
            Vector3 dir = new Vector3((Random.Range(0, 100) < 50) ? 1 : -1, Random.Range(15, 30) * 0.1f, 0.0f);
            // Each stone gets its own ground line, from 25 below to 24 above the player's.
            physics.groundYPos = GameManager.I.player.physicsObject.groundYPos + Random.Range(-25, 25);
            physics.AddForce(dir.normalized * Random.Range(10, 30));
            go.transform.position = new Vector3(attackPoint.transform.position.x, attackPoint.transform.position.y, (physics.groundYPos - GameManager.I.player.physicsObject.groundYPos) * 10.0f);
        }
    }

    public void MoveShake()
    {
        GameManager.I.gameShake.Shake(Vector3.zero, new Vector3(5.0f, 5.0f, 0.0f), 0.5f);
        SoundManager.I.PlaySound("FX_Crash01");
    }
}
