/*
 * Exposes a settable IsDimmed flag, leaving how dimming is shown to each implementer.
 */
namespace BriroZo.Core.Interfaces
{
    public interface ISupportsDimming
    {
        /// <summary>Should be "dimmed"/"de-emphasized"</summary>
        public bool IsDimmed { get; set; }
    }
}
