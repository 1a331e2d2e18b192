namespace Welnevan.Controller.Services.HttpService
{
    /// <summary>The part of the launch configuration that the game and the level editor share: the REST API.</summary>
    public class ParametersBase
    {
        public string restUrl;
        public string appId;
        public string cluster;
        public bool compression;
    }
}
