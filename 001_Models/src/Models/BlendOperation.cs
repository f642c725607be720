namespace Models
{
    /// <summary>
    /// 图层混合方式
    /// </summary>
    public enum BlendOperation
    {
        Screen,
        Add
    }
}
