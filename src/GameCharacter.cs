/*
 * Keeps a character's stats and animation flags. Awake copies the inspector-set starting block
 * into the public runtime fields and caches the Animator and PhysicsObject from the same
 * GameObject. Start then calls the overridable InitValue to fill health, mana and stamina, and
 * clears the direction and every animation flag. InitValue reads the maxima that Awake sets, so
 * Awake has to run first, which Unity guarantees. Heal and Damage are virtual, so subclasses can
 * change how healing and damage work.
 */
using UnityEngine;

public class GameCharacter : MonoBehaviour
{
    [System.Serializable]
    public class StartStateInfo
    {
        /// <summary>
        /// Starting values set in the inspector; Awake copies each of these fields into the runtime
        /// field of the same name.
        /// </summary>
        public int level;
        public int maxExperience;
        public float maxHealth;
        public float maxMana;
        public float increaseMana;
        public float maxStamina;
        public float increaseStamina;
        public float decreaseStamina;
        public float strength;
        public float defense;
        public float velocity;
        public float criticalValue;
        public float jumpValue;
    }
    [SerializeField]
    protected StartStateInfo _startStateInfo;

    // basic
    [HideInInspector]
    public int level = 1;
    [HideInInspector]
    public int maxExperience;
    [HideInInspector]
    public int experience;
    [HideInInspector]
    public float maxHealth;
    [HideInInspector]
    public float health;
    [HideInInspector]
    public float maxMana;
    [HideInInspector]
    public float mana;
    [HideInInspector]
    public float increaseMana;
    [HideInInspector]
    public float maxStamina;
    [HideInInspector]
    public float stamina;
    [HideInInspector]
    public float increaseStamina;
    [HideInInspector]
    public float decreaseStamina;
    [HideInInspector]
    public float strength;
    [HideInInspector]
    public float defense;
    [HideInInspector]
    public float velocity;
    [HideInInspector]
    public float criticalValue;
    [HideInInspector]
    public float jumpValue;

    // componenet
    public Animator animator { get; protected set; }
    public PhysicsObject physicsObject { get; protected set; }

    public Vector3 direction { get; protected set; }

    // animation state
    public bool isAttack         { get; protected set; }
    public bool isMove           { get; protected set; }
    public bool isJump           { get; protected set; }
    public bool isSkill          { get; protected set; }
    public bool isDamage         { get; protected set; }
    public bool isDeath          { get; protected set; }
    public bool isLevelUp        { get; protected set; }

    protected float _attackTime;
    protected float _moveTime;
    protected float _JumpTime;
    protected float _skillTime;
    protected float _damageTime;
    protected float _deathTime;
    protected float _levelUpTime;
    protected float _increaseStaminaTime;


    // Use this for initialization
    private void Awake()
    {
        level = _startStateInfo.level;
        maxExperience = _startStateInfo.maxExperience;
        maxHealth = _startStateInfo.maxHealth;
        maxMana = _startStateInfo.maxMana;
        increaseMana = _startStateInfo.increaseMana;
        maxStamina = _startStateInfo.maxStamina;
        increaseStamina = _startStateInfo.increaseStamina;
        decreaseStamina = _startStateInfo.decreaseStamina;
        strength = _startStateInfo.strength;
        defense = _startStateInfo.defense;
        velocity = _startStateInfo.velocity;
        criticalValue = _startStateInfo.criticalValue;
        jumpValue = _startStateInfo.jumpValue;
        // Both components are looked up once in Awake and cached for later calls such as Damage.
        animator = GetComponent<Animator>();
        physicsObject = GetComponent<PhysicsObject>();
    }

    protected virtual void Start()
    {
        InitValue();

        direction = Vector3.zero;

        // state
        isAttack = false;
        isMove = false;
        isJump = false;
        isSkill = false;
        isDamage = false;
        isDeath = false;
        isLevelUp = false;
    }

    protected virtual void InitValue()
    {
        // Only the current pools are refilled here; the maxima already come from Awake.
        health = maxHealth;
        mana = maxMana;
        stamina = maxStamina;
    }

    /// <summary>
    /// Adds heal_point and caps the result at maxHealth; for example, health 90 healed by 25 with
    /// maxHealth 100 ends at 100.
    /// </summary>
    public virtual void Heal(float heal_point, string effect_name)
    {
        health += heal_point;
        if(health > maxHealth)
        {
            health = maxHealth;
        }

    }

    public virtual void Damage(float damage_point, float knock_back, Vector3 direction_, int effect_index, bool is_critical)
    {
        // A critical hit doubles the damage; for example, damage 10 at health 15 leaves -5, which
        // the check below clamps to 0.
        if (is_critical)
        {
            health -= damage_point * 2;
        }
        else
        {
            health -= damage_point;
        }
        if (health <= 0)
        {
            health = 0;
        }

        if (is_critical)
        {
            // A critical hit also scales knockback by 1.1, so 5 becomes 5.5.
            knock_back *= 1.1f;
        }
        physicsObject.Stop();
        // Only the x part of the normalized direction is used, so (3,4,0) gives 0.6, and a
        // knockback of 5 pushes 3 along x with no vertical force.
        physicsObject.AddForce(new Vector3(direction_.normalized.x * knock_back, 0, 0));
    }
}
