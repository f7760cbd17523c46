// Stand-in for the game server: the client pool, which builds requests for this device's user
// and hands them to a ShooterServer kept in the save folder (no network).
using System;
using System.IO;
using com.veltevia.gameserver.shooter;

public class ShooterClientPool
{
    private static ShooterClientPool sInstance;

    // The server that executes the requests.
    public ShooterServer server;
    // This device's user, kept in the save folder; null until AddOrUpdateUser with a name has
    // created it.
    public string publicId;
    private string idFile;

    private ShooterClientPool()
    {
        string dir = ShooterData.Folder();
        server = new ShooterServer(Path.Combine(dir, "pvp_server.txt"));
        idFile = Path.Combine(dir, "pvp_user.txt");
        if (File.Exists(idFile))
        {
            publicId = File.ReadAllText(idFile);
        }
    }

    public static ShooterClientPool Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new ShooterClientPool();
            }
            return sInstance;
        }
    }

    public ShooterRequest AddOrUpdateUser(string name)
    {
        ShooterRequest request = NewRequest(ShooterCall.AddOrUpdateUser);
        request.name = name;
        return request;
    }

    public ShooterRequest RefreshUser()
    {
        return NewRequest(ShooterCall.RefreshUser);
    }

    public ShooterRequest Rewarded()
    {
        return NewRequest(ShooterCall.Rewarded);
    }

    public ShooterRequest Fight(string enemyPublicId, string result)
    {
        ShooterRequest request = NewRequest(ShooterCall.Fight);
        request.enemyId = enemyPublicId;
        request.result = result;
        return request;
    }

    public void SendRequest(ShooterRequest request)
    {
        SendRequest(request, null);
    }

    public void SendRequest(ShooterRequest request, Action<ShooterResponse> callback)
    {
        ShooterResponse response = server.Execute(request);
        if (request.call == ShooterCall.AddOrUpdateUser && response.User != null)
        {
            publicId = response.User.PublicId;
            File.WriteAllText(idFile, publicId);
        }
        if (callback != null)
        {
            callback(response);
        }
    }

    private ShooterRequest NewRequest(ShooterCall call)
    {
        ShooterRequest request = new ShooterRequest();
        request.call = call;
        request.userId = publicId;
        return request;
    }
}
