// Stand-in for BrunoMikoski.TextJuicer: src/ only names the namespace in using lines, so it is empty.
namespace BrunoMikoski.TextJuicer
{
}
