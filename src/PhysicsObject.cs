/// <summary>
/// 物理演算オブジェクト
/// </summary>
public class PhysicsObject : UnityEngine.MonoBehaviour
{
	/// <summary>質量</summary>
	public float		mass;
	/// <summary>抵抗力</summary>
	public float		resistance;

	/// <summary>重力</summary>
	public float		gravity;
	/// <summary>摩擦力</summary>
	public float		friction;
	/// <summary>
	/// 跳ね返り量
	/// 一度も跳ね返らずに停止する場合は 0 を指定
	/// </summary>
	public float		bounciness;

	/// <summary>地面の高さ座標</summary>
	public float		groundYPos;

	/// <summary>X軸と画面端の衝突判定を行うか</summary>
	public bool			enableXBounce;

	/// <summary>当たり判定</summary>
	protected UnityEngine.Collider2D	_collider2D;

	/// <summary>加速度</summary>
	public UnityEngine.Vector3 acceleration { get; protected set; }

	/// <summary>
	/// 初期化(MonoBehaviour生成時)
	/// </summary>
	protected virtual void Awake()
	{
		// FixedUpdate and IsGround read this collider's half-height, so the GameObject needs a
		// Collider2D component.
		_collider2D = GetComponent<UnityEngine.Collider2D>();
	}

	/// <summary>
	/// 初期化(Update前処理)
	/// </summary>
	protected virtual void Start()
	{
	}

	/// <summary>
	/// 更新
	/// </summary>
	protected virtual void Update()
	{

	}

	/// <summary>
	/// 加速度を加算して移動座標を更新
	/// </summary>
	protected virtual void FixedUpdate()
	{
		// ポーズ中は何も処理しない
		if( GameManager.I.isPause )		return;

		// 座標
		UnityEngine.Vector3			pos	= transform.position;

		// 抵抗力を加算(値が0までで打ち止め)
		UnityEngine.Vector3			normalRes = acceleration.normalized;
		// Resistance scaled by mass pushes against the current direction. With acceleration
		// (3,0,0), resistance 0.5 and mass 2, this is (-1,0,0) and the result is (2,0,0); with
		// (0.8,0,0) the vector is zeroed instead of reversed. A zero acceleration normalizes to
		// zero, so it stays zero.
		UnityEngine.Vector3			toZeroRes = -normalRes * (resistance * mass);
		if( UnityEngine.Vector3.Distance( acceleration, UnityEngine.Vector3.zero ) >
			UnityEngine.Vector3.Distance( toZeroRes, UnityEngine.Vector3.zero ) ) acceleration += toZeroRes;
		else																	  acceleration = UnityEngine.Vector3.zero;

		// 重力加算
		if( gravity > 0 )
		{
			// Gravity is tested against the position before this step's move, so it is not added
			// while resting on the ground.
			if( !IsGround(pos) ) AddForce(new UnityEngine.Vector3( 0.0f, -gravity, 0.0f ));
		}
		// The acceleration is added straight to the position each fixed step, so it acts as the
		// per-step movement.
		pos += acceleration;

		// 跳ね返り処理
		if( IsGround(pos) )
		{
			// 跳ね返る場合
			if( bounciness > 0 )
			{
				if( acceleration.y < 0 )
				{
					// For example, y = -2 with bounciness 0.5 gives -1, and with bounciness 2
					// gives +2.
					AddForce(new UnityEngine.Vector3( 0.0f, UnityEngine.Mathf.Abs(acceleration.y) * bounciness, 0.0f ));

					normalRes = acceleration.normalized;
					// Friction is applied only on a downward landing, with the same stop-at-zero
					// rule as resistance, along the whole vector.
					UnityEngine.Vector3		toZeroFri = -normalRes * (friction * mass);
					if( UnityEngine.Vector3.Distance( acceleration, UnityEngine.Vector3.zero ) >
						UnityEngine.Vector3.Distance( toZeroFri, UnityEngine.Vector3.zero ) ) acceleration += toZeroFri;
					else																	  acceleration = UnityEngine.Vector3.zero;
				}
			}
			// 跳ねない場合
			else acceleration = new UnityEngine.Vector3( acceleration.x, 0.0f, acceleration.z );

			// 地面に位置補正
			pos.y = groundYPos + _collider2D.bounds.extents.y;
		}

		if( enableXBounce )
		{
			// The limits come from StageManager. The position is clamped, and Abs sets the
			// horizontal direction to point back inside, even if it already did.
			if( pos.x <= StageManager.I.moveLockMinXPos )
			{
				pos.x = StageManager.I.moveLockMinXPos;
				acceleration = new UnityEngine.Vector3( UnityEngine.Mathf.Abs(acceleration.x),
														acceleration.y,
														acceleration.z );
			}
			else if( pos.x >= StageManager.I.moveLockMaxXPos )
			{
				pos.x = StageManager.I.moveLockMaxXPos;
				acceleration = new UnityEngine.Vector3( -UnityEngine.Mathf.Abs(acceleration.x),
														acceleration.y,
														acceleration.z );
			}
		}

		// 更新
		transform.position = pos;
	}

	/// <summary>
	/// 加速度を加算
	/// </summary>
	public void AddForce( UnityEngine.Vector3 force_ )
	{
		acceleration += force_;
	}

	/// <summary>
	/// 停止(加速度をゼロにする)
	/// </summary>
	public void Stop()
	{
		acceleration = UnityEngine.Vector3.zero;
	}

	/// <summary>
	/// 地面かどうか
	/// </summary>
	/// <param name="pos_">位置</param>
	/// <returns>地面と接触・貫通した場合にTrueを返す</returns>
	protected bool IsGround( UnityEngine.Vector3 pos_ )
	{
		// The collider's bottom edge is the given y minus its half-height. With y 1.2, half-height
		// 0.5 and ground 0.7, 0.7 ≤ 0.7 gives true.
		return ((pos_.y - _collider2D.bounds.extents.y <= groundYPos) ? true : false);
	}
	public bool IsGround()
	{
		return IsGround(transform.position);
	}
}
