namespace Welnevan.Controller.Services.HttpService
{
    /// <summary>
    /// The launch configuration of the game: where its servers are and which keys it uses.
    /// CarController reads it from the TextAsset "Parameters" in Resources.
    /// </summary>
    public class Parameters : ParametersBase
    {
        public bool release;
        /// <summary>
        /// Request names are appended directly, so the value must end with a separator. For
        /// example, it becomes staticUrl + "versions.json".
        /// </summary>
        public string staticUrl;
        public string awsApi;
        /// <summary>
        /// When false, ValidateReceipt accepts every receipt.
        /// </summary>
        public bool verifyIap;
        public bool isTampered;
        public string oneSignalId;
        public string gameAnalyticsKey;
        public string gameAnalyticsSecret;
        public string awsIdentityPoolId;
        public string awsFirehoseEnv;
        public string awsFirehoseKey;
        public string awsFirehoseSecret;
    }
}
