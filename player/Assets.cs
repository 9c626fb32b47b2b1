// Where each app's assets are in Resources.
using Lorvatia;

namespace Player
{
    public static class Assets
    {
        public static string Folder(GameManager.App app) { return app == GameManager.App.App1Clock ? "App1" : "App2"; }
    }
}
