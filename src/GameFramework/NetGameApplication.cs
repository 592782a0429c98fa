/*
 * Extends GameApplication so that initialize builds the server service from the inherited message
 * service, a JSON converter and the class-wide SHOW_SERVER_JSON flag, which is false.
 */
using UnityEngine;
using System.Collections.Generic;


namespace GameFramework
{
    public class NetGameApplication : GameApplication
    {
        protected List<BaseHandler> serverReceiveHandlers = new List<BaseHandler>();

        protected static  bool  SHOW_SERVER_JSON = false;

        public VeldavelServerService serverSevice { get; private set; }

        public NetGameApplication()
        {
        }

        protected override void initialize()
        {
            serverSevice = new VeldavelServerService(messageService, new VeldavelJsonCovertor(), SHOW_SERVER_JSON);
        }
    }
}
