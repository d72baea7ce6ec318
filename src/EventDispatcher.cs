/// <summary>
/// Lazily creates one shared dispatcher on the first GetInstance call and hands out the
/// EventManager created alongside it.
/// </summary>
public class EventDispatcher
{

    /// <summary> 事件管理器的单例 </summary>
    private static EventDispatcher instacne = null;

    /// <summary> 返回事件管理器的单例 </summary>
    public static EventDispatcher GetInstance()
    {
        // Later calls return the stored object, so every caller shares one EventManager.
        if(instacne==null)
        {
            instacne = new EventDispatcher();
        }

        return instacne;
    }

    /// <summary>
    /// 事件管理器
    /// </summary>
    private EventManager eventManagerInstance = new EventManager();

    public EventManager GetEventManagerInstance
    {
        get
        {
            return eventManagerInstance;
        }
        private set
        {

        }
    }

}
