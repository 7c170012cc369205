namespace Obfuscator.Attribute
{
    /// <summary>難読化しない</summary>
    [System.AttributeUsage(System.AttributeTargets.Method | System.AttributeTargets.Class)]
    public class DoNotObfuscateMethodBodyAttribute : System.Attribute
    {

    }
}
