/*
 * Message IDs for state change and game, chat and policy server links; members after CHANGE_STATE
 * count on from 1, so GAMESERVER_CONNECTED_SUCCESS_EVENT is 2.
 */
using UnityEngine;

public enum ENUM_MessageID
{
    
	//主旨
    Null = 0,
    CHANGE_STATE=1,

	//GameServ連線
	GAMESERVER_CONNECTED_SUCCESS_EVENT,
	GAMESERVER_IO_ERROR_EVENT,
	GAMESERVER_CONNECTION_LOST_EVENT,
	GAMESERVER_RECEIVED_DATA_EVENT,
	
	//ChatServ連線
	CHATSERVER_CONNECTED_SUCCESS_EVENT,
	CHATSERVER_CONNECTION_LOST_EVENT,
	CHATSERVER_RECEIVED_DATA_EVENT,
	
	//PolicyServ連線
	POLICYSERVER_CONNECTED_SUCCESS_EVENT,
	POLICYSERVER_IO_ERROR_EVENT,
	POLICYSERVER_CONNECTION_LOST_EVENT,
	POLICYSERVER_RECEIVED_DATA_EVENT,
}
