/*
 * Three named values, numbered 0 to 2 in declaration order.
 */
namespace SolvoZo.Squid
{
    public enum NoiseSystem
    {
        NoiseHub,
        NoiseTools,
        CommsAPI
    }
}
