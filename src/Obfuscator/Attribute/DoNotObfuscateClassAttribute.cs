namespace Obfuscator.Attribute
{
    /// <summary>難読化しない</summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class DoNotObfuscateClassAttribute : System.Attribute
    {

    }
}
