using System;
using UnityEngine;

namespace Eclipse
{
    /// <summary>
    /// The package's services. Its quality level provider answers the engine's quality level, the
    /// highest (5) being Cinematic.
    /// </summary>
    public class ServiceProvider : IQualityLevelProvider
    {
        public static readonly ServiceProvider Instance = new ServiceProvider();

        public IQualityLevelProvider GetQualityLevelProvider()
        {
            return this;
        }

        public QualityLevel GetQualityLevel()
        {
            return (QualityLevel)Math.Clamp(QualitySettings.GetQualityLevel(), 0, (int)QualityLevel.Cinematic);
        }
    }
}
