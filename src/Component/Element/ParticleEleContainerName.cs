namespace Assets.Scripts.Component.Element
{
    /// <summary>
    /// Keys of ParticleEleContainerData.ParticleEleContainerDatas.
    /// </summary>
    public static class ParticleEleContainerName
    {
        public const string NewRecord = "NewRecord";
    }
}
