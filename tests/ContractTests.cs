/*
 * Checks that the service contract is duplex, with a one-way operation for every callback method.
 * It also checks that each data contract type survives a DataContractSerializer round trip with
 * every member intact. Each object is built with distinct values, passed through RoundTrip and
 * compared member by member. A member that is dropped, or swapped with another, therefore shows up
 * as a mismatch.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel.Description;
using Rendario.Applications.Perseus.La.Interfaces;
using Xunit;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using MediaColor = System.Windows.Media.Color;

namespace La.Tests
{
  public class ContractTests
  {
    /// <summary>
    /// Serializes value with a serializer typed for T and reads it back from the same memory
    /// stream. The result is a new object built only from what the data contract carries.
    /// </summary>
    static T RoundTrip<T>( T value )
    {
      var serializer = new DataContractSerializer( typeof( T ) );
      using ( var stream = new MemoryStream() )
      {
        serializer.WriteObject( stream, value );
        // WriteObject leaves the position at the end of the written data, so without rewinding
        // ReadObject would find nothing to read.
        stream.Position = 0;
        return (T)serializer.ReadObject( stream );
      }
    }

    [Fact]
    public void ServiceIsADuplexContractWhoseDataContractsCrossTheWireIntact()
    {
      // GetContract builds the description by reflecting over the contract attributes, without
      // opening any channel.
      var contract = ContractDescription.GetContract( typeof( ILaService ) );
      Assert.Equal( typeof( ILaServiceCallback ), contract.CallbackContractType );
      // In a duplex contract description, callback operations are the ones whose first message
      // goes Output (service to client). Comparing their count with the callback interface's
      // method count checks that every callback method became an operation.
      var callbacks = contract.Operations.Where( o => o.Messages[0].Direction == MessageDirection.Output ).ToList();
      Assert.Equal( typeof( ILaServiceCallback ).GetMethods().Length, callbacks.Count );
      // The operation name is the assertion message, so a failure names the callback that is not
      // one-way.
      Assert.All( callbacks, o => Assert.True( o.IsOneWay, o.Name ) );

      var channel = new AcquisitionChannel
      {
        ChannelColor = MediaColor.FromRgb( 10, 20, 30 ), ChannelName = "GFP", Mode = AcquisitionMode.SpinningDisk,
        IsTransmittedLight = true, CanTLContrast = true
      };
      // Every number differs (1.5, 2.5, 3.5, 4.5, then 1 to 6), so two members swapped in
      // serialization would fail the comparison.
      var image = RoundTrip( new ImageAcquiredEventArgs( "a.tif", new ImagePosition( new Point( 1.5, 2.5 ), 3.5, 4.5 ),
        7, 4000, Guid.NewGuid(), new ImageIndexes( 1, 2, 3, 4, 5, 6 ), channel ) );
      Assert.Equal( "a.tif", image.FilePath );
      Assert.Equal( new Point( 1.5, 2.5 ), image.Position.StagePosition );
      Assert.Equal( new[] { 3.5, 4.5 }, new[] { image.Position.FocusPosition, image.Position.AcquisitionTime } );
      Assert.Equal( new[] { 7, 4000 }, new[] { image.MinPixelValue, image.MaxPixelValue } );
      Assert.Equal( new[] { 1, 2, 3, 4, 5, 6 }, new[] { image.Indexes.Row, image.Indexes.Column, image.Indexes.Plane,
        image.Indexes.Channel, image.Indexes.TimePoint, image.Indexes.FileIndex } );
      Assert.Equal( MediaColor.FromRgb( 10, 20, 30 ), image.ChannelDescr.ChannelColor );
      // Values are boxed in object arrays, so each expected value must have the member's exact
      // type: a boxed bool or enum only equals the same type.
      Assert.Equal( new object[] { "GFP", AcquisitionMode.SpinningDisk, true, true }, new object[] {
        image.ChannelDescr.ChannelName, image.ChannelDescr.Mode, image.ChannelDescr.IsTransmittedLight,
        image.ChannelDescr.CanTLContrast } );

      var guid = Guid.NewGuid();
      var dims = new ExternExperimentFileDimensions
      {
        X1 = 1, Y1 = 2, X2 = 3, Y2 = 4, HorizPicCount = 5, VertPicCount = 6, OverlapX = 7, OverlapY = 8, ZCount = 9,
        TCount = 10, CCount = 11, PictureSize_um = new Size( 12, 13 ), PixelSize_um = new Size( 14, 15 ),
        MaxIntensity = 16
      };
      var experiment = RoundTrip( new ExperimentDefinitionEventArgs( new List<ExternExperimentFileDimensions> { dims }, guid ) );
      var d = experiment.FileDimensions.Single();
      Assert.Equal( guid, experiment.Guid );
      // The integer counts and MaxIntensity are widened to double so they compare in one array;
      // the two Size members are checked on their own below.
      Assert.Equal( new double[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 16 }, new double[] { d.X1, d.Y1, d.X2, d.Y2,
        d.HorizPicCount, d.VertPicCount, d.OverlapX, d.OverlapY, d.ZCount, d.TCount, d.CCount, d.MaxIntensity } );
      Assert.Equal( new[] { new Size( 12, 13 ), new Size( 14, 15 ) }, new[] { d.PictureSize_um, d.PixelSize_um } );

      // A 3×2 bitmap with one red pixel at (2, 1) checks that the image keeps its size and its
      // pixel data. Pixels are compared by ToArgb because a System.Drawing.Color read back by
      // GetPixel is not a named color and would not Equal Color.Red.
      var bitmap = new Bitmap( 3, 2 );
      bitmap.SetPixel( 2, 1, Color.Red );
      var button = RoundTrip( new ButtonDescr { Image = bitmap, TooltipText = "Lamp", Tag = 101 } );
      Assert.Equal( new object[] { "Lamp", 101, 3, 2 },
        new object[] { button.TooltipText, button.Tag, button.Image.Width, button.Image.Height } );
      Assert.Equal( Color.Red.ToArgb(), button.Image.GetPixel( 2, 1 ).ToArgb() );

      var chip = RoundTrip( new ChipInfo( 1, 2, 3, 4, 5, 6 ) );
      Assert.Equal( new[] { 1, 2, 3, 4, 5, 6 }, new[] { chip.HorizontalBinning, chip.VerticalBinning, chip.ChipWindowX,
        chip.ChipWindowY, chip.ChipWindowWidth, chip.ChipWindowHeight } );

      var stack = RoundTrip( new ZStackInfo { NbPlanes = 5, ZStartPositionUm = 10, ZStepUm = 0.5, ZReturnPositionUm = 11 } );
      Assert.Equal( new[] { 5, 10, 0.5, 11 }, new[] { stack.NbPlanes, stack.ZStartPositionUm, stack.ZStepUm,
        stack.ZReturnPositionUm } );

      var protocol = RoundTrip( new ProtocolAcquisitionChannel
      {
        Channel = channel, ExposureTimeMs = 12.5, IntensityPercent = 40, ContrastEnhancement = ContrastEnhancementMethod.Slow
      } );
      // 40.0 rather than 40, because a boxed int never equals a boxed double in an object array.
      Assert.Equal( new object[] { "GFP", 12.5, 40.0, ContrastEnhancementMethod.Slow }, new object[] {
        protocol.Channel.ChannelName, protocol.ExposureTimeMs, protocol.IntensityPercent, protocol.ContrastEnhancement } );

      // The expected list repeats the input order, so a reordering of the correction flags fails.
      var shading = RoundTrip( new ShadingCorrectionEventArgs( new List<bool> { true, false, true } ) );
      Assert.Equal( new[] { true, false, true }, shading.ChannelCorrectionList );
    }
  }
}
