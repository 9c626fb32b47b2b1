namespace Scripts.App2English.Repositories
{
    /// <summary>
    /// Read access to stored items of one kind.
    /// </summary>
    public interface IRepository<T>
    {
    }
}
