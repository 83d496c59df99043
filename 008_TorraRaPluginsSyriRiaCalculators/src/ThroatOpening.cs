/*
 * Base for throat opening shapes; each builds its own generator result.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace TorraRa.Plugins.SyriRia.Calculators;

public abstract class ThroatOpening : ObservableObject
{
    public abstract TextGenerator.Result GetResult();
}
