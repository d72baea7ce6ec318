public enum AnimalTargetHitType
{
    /// <summary>
    /// Zone of an animal that a shot hit.
    /// </summary>
    Body = 0,    //身体
    Head = 1,     //头部
    Heart = 2,      //心脏
}
