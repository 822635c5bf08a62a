using UnityEngine;

public class GameBGManager : MonoBehaviour
{
    public GameObject           farBackground;
    public GameObject           nearBackground;
    public GameObject           bossEffect;
    public Sprite[]             farBackgroundSprite;
    public Sprite[]             nearBackgroundSprite;

    private float   farBackgroundWidth;
    private float   nearBackgroundWidth;

    private Vector3 _cameraOldPos = Vector3.zero;

    private static GameBGManager _instance = null;
    public static GameBGManager I { get { return GetInstance(); } }

    private static GameBGManager GetInstance()
    {
        GameObject _object = GameObject.Find("GameBGManager");
        if (_object != null)
        {
            _instance = _object.GetComponent<GameBGManager>();
        }
        else
        {
            _instance = new GameObject("GameBGManager").AddComponent<GameBGManager>();
        }
        return _instance;
    }

    public int bgIndex { get; private set; }
    
    void Start()
    {
		// bg indexes both sprite arrays, so each array needs an entry for every bg value the stage
		// table uses.
		bgIndex = Main.I.stageTable.list.dic[Main.I.playStageId].subStageDataList.list[Main.I.playSubStageIndex].bg;

        farBackground.GetComponent<SpriteRenderer>().sprite = farBackgroundSprite[bgIndex];
        nearBackground.GetComponent<SpriteRenderer>().sprite = nearBackgroundSprite[bgIndex];

        GameObject obj_ = (GameObject)GameObject.Instantiate(farBackground);
        obj_.transform.parent = farBackground.transform;
        // As a child of the original, the second tile moves and wraps with it.
        obj_.transform.localPosition = new Vector3(2048.0f, 0.0f, 0.0f);
        obj_.transform.localScale = Vector3.one;
        obj_.GetComponent<SpriteRenderer>().sprite = farBackgroundSprite[bgIndex];
        obj_ = (GameObject)GameObject.Instantiate(nearBackground);
        obj_.transform.parent = nearBackground.transform;
        obj_.transform.localPosition = new Vector3(2048.0f, 0.0f, 0.0f);
        obj_.transform.localScale = Vector3.one;
        obj_.GetComponent<SpriteRenderer>().sprite = nearBackgroundSprite[bgIndex];

        // Texture widths in pixels are used directly as world units when wrapping.
        farBackgroundWidth = farBackground.GetComponent<SpriteRenderer>().sprite.texture.width;
        nearBackgroundWidth = nearBackground.GetComponent<SpriteRenderer>().sprite.texture.width;

        _cameraOldPos = Camera.main.transform.position;
    }
    
    void Update()
    {
        Vector3 cameraPos_ = Camera.main.transform.position;
        // The camera's x change since the last frame drives all scrolling below.
        float value_ = cameraPos_.x - _cameraOldPos.x;
        _cameraOldPos = cameraPos_;

        Vector3 pos_ = farBackground.transform.position;
        // For bg 1 and 4 the far layer moves fully with the camera, so it looks fixed on screen;
        // otherwise a 100 unit camera move shifts it 10, giving parallax.
        if (bgIndex == 1 || bgIndex == 4)
        {
            pos_.x += value_ * 1.0f;
        }
        else
        {
            pos_.x += value_ * 0.1f;
        }

        // Moving left, once the layer's position passes the screen's left edge it jumps back one
        // width. Moving right, once the end of both tiles (position plus two widths) is inside the
        // right edge it jumps forward one width.
        if (value_ < 0.0f && pos_.x > cameraPos_.x - Util.SCREEN_WIDTH / 2.0f)
        {
            pos_.x -= farBackgroundWidth;
        }
        if (value_ > 0.0f && pos_.x + farBackgroundWidth * 2.0f < cameraPos_.x + Util.SCREEN_WIDTH / 2.0f)
        {
            pos_.x += farBackgroundWidth;
        }
        farBackground.transform.position = pos_;

        // The near layer gets no per-frame offset, so on screen it scrolls at full camera speed
        // and is only wrapped.
        pos_ = nearBackground.transform.position;
        if (value_ < 0.0f && pos_.x > cameraPos_.x - Util.SCREEN_WIDTH / 2.0f)
        {
            pos_.x -= nearBackgroundWidth;
        }
        if (value_ > 0.0f && pos_.x + nearBackgroundWidth * 2.0f < cameraPos_.x + Util.SCREEN_WIDTH / 2.0f)
        {
            pos_.x += nearBackgroundWidth;
        }
        nearBackground.transform.position = pos_;

        Update_BossEffect();
    }

    private void Update_BossEffect()
    {
        SpriteRenderer render = bossEffect.GetComponent<SpriteRenderer>();
        Color color = render.color;

        // Alpha changes 2 per second: from 0 the overlay reaches its 0.5 cap in 0.25 s and fades
        // out as fast once no boss remains.
        if (StageManager.I.bossList.Count > 0)
        {
            if (color.a < 0.5f)
            {
                color.a += Time.deltaTime * 2.0f;
                if (color.a > 0.5f) color.a = 0.5f;
            }
        }
        else
        {
            if (color.a > 0.0f)
            {
                color.a -= Time.deltaTime * 2.0f;
                if (color.a < 0.0f) color.a = 0.0f;
            }
        }

        render.color = color;

        Vector3 pos = bossEffect.transform.position;
        // Keeps the overlay centred on the camera, leaving its z unchanged.
        pos.x = Camera.main.transform.position.x;
        pos.y = Camera.main.transform.position.y;
        bossEffect.transform.position = pos;
    }

    private void ScrollBackground(float scroll_value)
    {
        Vector3 pos = farBackground.transform.localPosition;
        pos.x += scroll_value;
        farBackground.transform.localPosition = pos;

        pos = nearBackground.transform.localPosition;
        pos.x += scroll_value;
        nearBackground.transform.localPosition = pos;
    }
}
