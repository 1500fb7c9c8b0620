// Stand-in for the game's sign-in server: an HTTP program bound to 127.0.0.1 that keeps its
// users in memory. It answers the form posts LoginScript sends; the current version is a setting.
// Usage: LoginServer [--port 8085] [--version 2.1]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;

public class LoginServer
{
    class User { public string username, password; public int trophy = 0; }

    readonly Dictionary<string, User> users = new Dictionary<string, User>();
    readonly HttpListener listener = new HttpListener();
    public string Version;

    public LoginServer(int port, string version)
    {
        Version = version;
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
    }

    public static void Main(string[] args)
    {
        int port = 8085;
        string version = "2.1";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            else if (args[i] == "--version") version = args[i + 1];
        }
        var server = new LoginServer(port, version);
        server.Start();
        Console.WriteLine("sign-in stand-in on http://127.0.0.1:" + port + "/ version " + version);
        server.Serve();
    }

    public void Start() { listener.Start(); }

    /// <summary>Answers requests one at a time.</summary>
    public void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); } catch (Exception) { return; }
            string form = new StreamReader(context.Request.InputStream).ReadToEnd();
            var fields = form.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('='))
                .ToDictionary(p => WebUtility.UrlDecode(p[0]), p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : "");
            string answer = Answer(context.Request.Url.AbsolutePath, fields);
            context.Response.StatusCode = answer == null ? 404 : 200;
            var body = Encoding.UTF8.GetBytes(answer ?? "not found");
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    string Answer(string path, Dictionary<string, string> form)
    {
        form.TryGetValue("username", out var name);
        form.TryGetValue("password", out var password);
        users.TryGetValue(name ?? "", out var user);
        switch (path)
        {
            case "/version.php":
                return Version;
            case "/NEW-LOGIN-CHECK.php":
                return user != null && !string.IsNullOrEmpty(user.password) ? "1" : "0";
            case "/NEW-LOGIN.php":
                return Account(user != null && !string.IsNullOrEmpty(user.password) && user.password == password ? user : null);
            case "/NEW-SET-PASSWORD.php":
                if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(password)) return "0";
                if (user == null) users[name] = user = new User { username = name };
                user.password = password;
                return "1";
            case "/FACEBOOK-LOG-REG.php":
                if (string.IsNullOrEmpty(name)) return Account(null);
                if (user == null) users[name] = user = new User { username = name, password = password };
                return Account(user);
        }
        return null;
    }

    static string Account(User user)
    {
        if (user == null) return JsonSerializer.Serialize(new Dictionary<string, object> { { "status", 0 } });
        return JsonSerializer.Serialize(new Dictionary<string, object>
        {
            { "status", 1 }, { "username", user.username },
            { "color", "000000" }, { "balance", 0 }, { "playtime", 0 }, { "trophy", user.trophy },
        });
    }
}
