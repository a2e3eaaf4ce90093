/*
 * Quality levels for effects, from High at 0 down to Fastest.
 */
namespace FxProNS {
    public enum EffectsQuality {
        High = 0,
        Normal = 1,
        Fast = 2,
        Fastest = 3,
    }
}
