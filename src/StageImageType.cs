/// <summary>
/// Image ids of the stage button's SingleImage.
/// </summary>
public static class StageImageType
{
	public const int StagePortrait = 0;
	public const int BossStagePortrait = 1;
	public const int BossStageLock = 2;
}
