namespace Obfuscator.Attribute
{
    /// <summary>難読化しない属性</summary>
    [System.AttributeUsage(System.AttributeTargets.All)]
    public class DoNotRenameAttribute : System.Attribute
    {

    }
}
