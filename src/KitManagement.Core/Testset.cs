namespace KitManagement.Core
{
    /// <summary>
    /// A testset kit.
    /// </summary>
    public class Testset : Kit
    {
        public Testset(string directory)
            : base(KitRequestEnum.Testset, directory)
        {
        }
    }
}
