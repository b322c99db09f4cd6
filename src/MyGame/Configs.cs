// The namespace MachineLit imports; it calls nothing from it.
namespace MyGame.Configs
{
}
