namespace HutongGames.PlayMaker.Ecosystem.Utils
{
    /// <summary>
    /// Options for chosing which object sends the event to the proxy target:
    /// <br>GameObject: specifies a GameObject</br>
    /// <br>Owner: the owner of this proxy Fsm</br>
    /// <br>Broadcast:  broadcasts the event through the scene</br>
    ///  </summary>

    public enum ProxyEventTarget
    {
        /// <summary>
        /// The ProxyFsm sends the event to it self
        /// </summary>
        Owner,

        /// <summary>
        ///  The ProxyFsm sends the event to the specified GameObject
        /// </summary>
        GameObject,

        /// <summary>
        /// The ProxyFsm broadcasts the event through the scene
        /// </summary>
        BroadCastAll,
        /// <summary>
        /// The ProxyFsm sends the event to the specified FsmComponent
        /// </summary>
        FsmComponent,
    }


    /// <summary>
    /// Selects which FsmComponent the proxy targets.
    /// </summary>
    public enum ProxyFsmTarget{
        /// <summary>
        /// The Target FsmComponent is the one holding this Proxy Fsm
        /// </summary>
        Owner,
        /// <summary>        
        /// The Target FsmComponent is the one specified in the GameObject field
        /// </summary>
        GameObject,
        /// <summary>        
        /// The Target FsmComponent is the one specified in the FsmComponent field
        /// </summary>
        FsmComponent,

    }

    /// <summary>
    /// Selects where the proxy's variables come from.
    /// </summary>
    public enum ProxyFsmVariableTarget{
        /// <summary>
        /// The variables come from the FsmComponent hioding this Proxy Fsm
        /// </summary>
        Owner,
        /// <summary>        
        /// The variables with which this proxy works belong to the specified FsmComponent within the GameObject field
        /// </summary>
        GameObject,

        /// <summary>
        /// The variables come from global variables.
        /// </summary>
        GlobalVariable,
        /// <summary>        
        /// The variables with which this proxy works belong to the specified FsmComponent within the FsmComponent field
        /// </summary>
        FsmComponent,
    }




}

namespace HutongGames.PlayMaker.Ecosystem.Utils
{
    /// <summary>
    /// Options for specifying a GameObject:
    /// <br>SpecifyGameObject: +specifies a GameObject</br>
    /// <br>Owner: the owner of this proxy Fsm</br>
    ///  </summary>

    public enum OwnerSelectionOptions
    {
        /// <summary>
        /// The ProxyFsm communicates with it self
        /// </summary>
        Owner,

        /// <summary>        
        ///  The ProxyFsm communicates with the specified GameObject
        /// </summary>
        SpecifyGameObject,
    
    }
}
