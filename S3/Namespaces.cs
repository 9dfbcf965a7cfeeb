// S3.Objects3D and S3.Image are only imported (BalloonResolutionDrawer, ClusterSetupEditorControl,
// ViewerAux); what those files use stands in ALSAZO.Drawing, ALSAZO.Drawing3D and ALSAZO.Drawing.Imaging.
namespace S3.Objects3D { internal class NamespaceMarker { } }
namespace S3.Image { internal class NamespaceMarker { } }
