using System;
using System.IO;
using System.Linq;
using BepInEx;
using RoR2;
using UnityEngine;
using Xunit;

// The stand-ins hold static state: the plugin loads once and the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class PluginTest
{
    static PluginTest()
    {
        Paths.ConfigPath = Path.Combine(Path.GetTempPath(), "chip-tests-" + Guid.NewGuid(), "config");
        Host.Load();
    }

    /// <summary>
    /// Casts the skill on a new stage, with the example's beetles unless others are given.
    /// </summary>
    protected static CharacterBody Cast(string skillName, params Vector3[] beetles)
    {
        var chip = Host.Stage(beetles.Length > 0 ? beetles : Host.beetles);
        Host.Cast(chip, Host.Skills().Single(s => s.skillName == skillName));
        return chip;
    }
}
