/*
 * Builds HTTP requests to the game server's controller/method endpoints and sends their failures
 * to one shared error callback. Each public method wraps its arguments in a request object and
 * passes it to MakeRequest. MakeRequest fills in the user id, sets a JSON content header and
 * subscribes the failure handler, then returns the RequestServer without starting it. Callers add
 * their own Completed handlers and run Execute as a coroutine. GetPing targets the host part of
 * the same address.
 */
using System;
using UnityEngine;
using Unity.Helpers;

public class ApiServer
{
    /// <summary>
    /// Both must name the same host, because the ping goes to IP_SERVER. The setting GAME_SERVER_URL replaces the address.
    /// </summary>
    static string URL_SERVER => Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://203.0.113.10:8085";
    /// <summary>
    /// Parsed again on every read, so the environment value must be an absolute URI like the
    /// default, or the Uri constructor throws.
    /// </summary>
    static string IP_SERVER => new Uri(URL_SERVER).Host;
    const string USER_CONTROLLER = "user";
    const string RATING_CONTROLLER = "rating";
    const string PACK_CONTROLLER = "pack";
    const string BATTLE_CONTROLLER = "battle";

    const string REGISTRATION_METHOD = "registration";
    const string INFO_METHOD = "info";
    const string SAVE_METHOD = "save";
    const string LOAD_METHOD = "load";
    const string UPDATE_METHOD = "update";
    const string INSERT_METHOD = "insert";
    const string TOP20_METHOD = "top20";
    const string FIND_METHOD = "find";
    
    /// <summary>
    /// Shared by every request and called with request.error, which is either a parsed JSON object
    /// from the reply or a transport error string.
    /// </summary>
    public static Action<object> Error;

    /// <summary>
    /// An InfoUserRequest keeps a caller-supplied id and takes the stored id only when its own is
    /// null or empty. Any other BaseRequest always has its id overwritten by General.GetId(). Data
    /// that is not a BaseRequest, such as the int 0 from RegistrationUser, is sent unchanged.
    /// </summary>
    static RequestServer MakeRequest(string controller, string method, object data)
    {
        if (data is BaseRequest)
        {            
            if (data is InfoUserRequest)
            {
                if ((((InfoUserRequest)data).user_id == String.Empty) || (((InfoUserRequest)data).user_id == null))
                    ((InfoUserRequest)data).user_id = General.GetId();
            }
            else
            {                
                ((BaseRequest)data).user_id = General.GetId();
                    
            }
        }            

        RequestServer requestServer = new RequestServer(URL_SERVER, controller, method, data);        
        requestServer.AddHeader("Content-Type", "application/json");
        // Subscribed here, before the caller gets the request, so this handler runs ahead of any
        // handler the caller adds.
        requestServer.Completed += HandleRequestCompleted;
        return requestServer;
    }

    static void HandleRequestCompleted(RequestServer request)
    {
        // Successful requests are ignored, and so is a failure when no Error listener is set; in
        // that case nothing is logged either.
        if ((!request.hasError) || (Error == null))
            return;
        Console.WriteLine(request.error.ToString());
        Error(request.error);
    }

    public static Ping GetPing()
    {
        return new Ping(IP_SERVER);
    }

    public static RequestServer RegistrationUser()
    {
        // The literal 0 is not a BaseRequest, so no user id is attached. StartLoad calls this
        // while no id is stored.
        return MakeRequest(USER_CONTROLLER, REGISTRATION_METHOD, 0);
    }

    /// <summary>
    /// An empty id leaves user_id null in the constructor, so MakeRequest substitutes the player's
    /// own id.
    /// </summary>
    public static RequestServer InfoUser(string id)
    {
        InfoUserRequest data = new InfoUserRequest(id);
        return MakeRequest(USER_CONTROLLER, INFO_METHOD, data);
    }

    public static RequestServer RatingTop20(string type)
    {
        RatingTop20Request data = new RatingTop20Request(type);
        return MakeRequest(RATING_CONTROLLER, TOP20_METHOD, data);
    }

    public static RequestServer RatingInsert(string type, int value)
    {
        RatingInsertRequest data = new RatingInsertRequest(type, value);
        return MakeRequest(RATING_CONTROLLER, INSERT_METHOD, data);
    }

    public static RequestServer RatingInfo()
    {
        BaseRequest data = new BaseRequest();
        return MakeRequest(RATING_CONTROLLER, INFO_METHOD, data);
    }

    /// <summary>
    /// The pack's total strength and its serialized text are both computed in PackSaveRequest's
    /// constructor.
    /// </summary>
    public static RequestServer PackSave(AirModel[] airs)
    {
        PackSaveRequest data = new PackSaveRequest(airs);
        return MakeRequest(PACK_CONTROLLER, SAVE_METHOD, data);
    }

    /// <summary>
    /// left and right are sent as from_strength and to_strength.
    /// </summary>
    public static RequestServer BattleFind(int left, int right)
    {        
        BattleFindRequest data = new BattleFindRequest(left, right);
        return MakeRequest(BATTLE_CONTROLLER, FIND_METHOD, data);
    }

    public static RequestServer UpdateUser(string name, int coins, int wins, int losses)
    {
        UpdateUserRequest data = new UpdateUserRequest(name, coins, wins, losses);
        return MakeRequest(USER_CONTROLLER, UPDATE_METHOD, data);
    }

    
}
