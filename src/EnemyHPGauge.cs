/*
 * Floating health bar that follows an enemy, placed above the enemy's ground line by its collider
 * height plus 20 units. Init must run before the first Update, since Update reads targetEnemy.
 * Boss bars stay shown; other bars appear on each SetHpValue and hide after 2 s without another.
 */
using UnityEngine;

public class EnemyHPGauge : MonoBehaviour
{
    public SpriteRenderer gaugeSpriteRenderer;
    public TextMesh       levelText;
    
    private float _activityTime = 0.0f;

    public EnemyBase targetEnemy { get; private set; }
    public bool      isBoss      { get; private set; }


    void Start()
    {

    }

    void Update()
    {
        if (GameManager.I.isPause == true) return;

        Vector3 pos = targetEnemy.character.transform.position;
        // Height comes from the ground line rather than the character's y, so the bar does not
        // follow a jump.
        pos.y = targetEnemy.physicsObject.groundYPos + targetEnemy.GetComponent<BoxCollider2D>().size.y + 20.0f;
        this.transform.position = pos;

        if (isBoss == false)
        {
            _activityTime += Time.deltaTime;

            if (_activityTime > 2.0f)
                this.gameObject.SetActive(false);
        }
    }

    public void Init(EnemyBase target_enemy, int level_, bool is_boss)
    {
        targetEnemy = target_enemy;
        isBoss      = is_boss;
        
        levelText.text = "Lv." + level_.ToString();

        if (isBoss == true)
        {
            this.levelText.color = Color.cyan;

            this.gameObject.SetActive(true);
        }
        else
        {
            this.levelText.color = Color.yellow;

            this.gameObject.SetActive(false);
        }
    }

    public void SetHpValue(float hp_value)
    {
        // hp_value acts as a fraction of full: 0.5 halves the bar width and the texture scale
        // together, so the sprite is cropped rather than squashed.
        this.gaugeSpriteRenderer.transform.localScale = new Vector3(hp_value, 1.0f, 1.0f);

        Material material = this.gaugeSpriteRenderer.material;
        material.mainTextureScale = new Vector2(hp_value, 1.0f);

        if (isBoss == false)
        {
            // Every HP change shows a non-boss bar and restarts its 2 s hide timer.
            this.gameObject.SetActive(true);

            _activityTime = 0.0f;
        }
    }
}
