/*
 * Follows the player horizontally with a dead zone, clamped to the stage's move-lock limits.
 * FixedUpdate picks a target x from the player's screen position and moves toward it by at most
 * valocity per physics step, never past it.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{
    public float valocity;
    
	void Start ()
    {
        Vector3 pos = this.transform.position;
        pos.x = Util.SCREEN_WIDTH / 2.0f;
        this.transform.position = pos;
	}
	
	void Update ()
    {
	
	}

    void FixedUpdate()
    {
        // Following starts in the outer quarter of the real screen width on each side; offsetX_ is
        // a quarter screen in game units.
        float sensingRange_ = (int)(Screen.width * 0.25f);
        float offsetX_      = (int)(Util.SCREEN_WIDTH * 0.25f);

        float x_ = this.transform.position.x;
        Vector3 playerPos_ = Camera.main.WorldToScreenPoint(GameManager.I.player.transform.position);
		Vector3 moveLockMinPos_ = Camera.main.WorldToScreenPoint(new Vector3(StageManager.I.moveLockMinXPos, 0.0f, 0.0f));
		Vector3 moveLockMaxPos_ = Camera.main.WorldToScreenPoint(new Vector3(StageManager.I.moveLockMaxXPos, 0.0f, 0.0f));

		// Lock limits take priority: near the min limit the target puts the camera's left edge on
		// moveLockMinXPos, so min 0 with width 1280 gives 640.
		if (playerPos_.x < moveLockMinPos_.x + sensingRange_)
        {
			x_ = StageManager.I.moveLockMinXPos + Util.SCREEN_WIDTH / 2.0f;
        }
		else if (playerPos_.x > moveLockMaxPos_.x - sensingRange_)
        {
			x_ = StageManager.I.moveLockMaxXPos - Util.SCREEN_WIDTH / 2.0f;
        }
        else if (playerPos_.x < sensingRange_)
        {
            // Target leaves the player a quarter screen in from the left edge: the camera's left
            // edge becomes player x minus offsetX_.
            x_ = GameManager.I.player.transform.position.x - offsetX_ + Util.SCREEN_WIDTH / 2.0f;
        }
        else if(playerPos_.x > Screen.width - sensingRange_)
        {
            x_ = GameManager.I.player.transform.position.x + offsetX_ - Util.SCREEN_WIDTH / 2.0f;
        }

        Vector3 pos = this.transform.position;
        // If no branch fired, x_ is still the current x and the camera stays put.
        if (pos.x < x_)
        {
            pos.x += valocity;
            if (pos.x > x_) pos.x = x_;
        }
        else if (pos.x > x_)
        {
            pos.x -= valocity;
            if (pos.x < x_) pos.x = x_;
        }
        this.transform.position = pos;
    }
}
