/*
 * Decides whether an agent is worth printing: it qualifies with a name, a company name or errors.
 */
namespace TorraRa.Printing;

using TorraRa.Model;
using CommunityToolkit.Mvvm.ComponentModel;

internal static class AgentExtensions
{
    public static bool ShouldPrint(this Agent agent) =>
        agent.Name is not null || agent.CompanyName is not null || agent.HasErrors;
}
