/*
 * For each row of the selection's Angle list, finds the preset system named by InputName and its
 * input matching OutputName, then calls the row's Solve with resultData once per item, passing the
 * Boxes index of the item's first source name.
 */
using s3;

namespace GllFormat
{
    public class ConnectionBuilder
    {
        public void RouteSources(SpeakerPreset preset, SelectionState selection, FileHandle resultData)
        {
            for (var row = 0; row < selection.Angle.oemd; row++)
            {
                var inputName = selection.Angle[row].InputName;
                var outputName = selection.Angle[row].OutputName;

                var system = preset.ArrayType.Systems[inputName];
                var inputIndex = system.Inputs.nsfm(outputName);

                // If this input has no items, the row makes no Solve call.
                for (var group = 0; group < system.Inputs[inputIndex].Items.oemd; group++)
                {
                    string sourceName, sourceSubName;
                    system.Inputs[inputIndex].Items[group].TryGetFirst(out sourceName, out sourceSubName);

                    var sourceGroupIndex = system.Boxes.nsfm(sourceName);

                    selection.Angle[row].Solve(sourceGroupIndex, resultData);
                }
            }
        }
    }
}
