/*
 * xUnit tests for beams, floor marks, comments and the attachments that sit in walls, all built in
 * one two-room data context. Each test creates its elements through the static Create methods and
 * changes them through the Update, Move, Attach and Delete calls. It then checks the values, the
 * clones, the refused steps and the deleted state. The XML tests write an element with Save and
 * read it into a new instance with SetValuesFromSelfElement. They pass the same context, so rooms
 * and walls come back as the same objects.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;
using UnityEngine;
using Xunit;

public class AttachmentTests
{
    // The living room is 10 by 10 at the origin; the bedroom is an L: a 10 by 10 square east of
    // it with its north-east quarter cut away.
    private readonly DataContext _context = new DataContext();
    /// <summary>
    /// Corner pairs are x, z, giving a 10 by 10 square at the origin.
    /// </summary>
    private readonly GaiaRoom _living = new GaiaRoom { GUID = "living", Outline = Outline(0, 0, 10, 0, 10, 10, 0, 10) };
    /// <summary>
    /// The corners trace an L: x runs 10 to 20 below z = 5 but only 10 to 15 above it, so the point
    /// (18, 8) lies in no room.
    /// </summary>
    private readonly GaiaRoom _bedroom = new GaiaRoom { GUID = "bedroom", Outline = Outline(10, 0, 20, 0, 20, 5, 15, 5, 15, 10, 10, 10) };
    private readonly GaiaWall _wall = new GaiaWall { GUID = "wall" };
    private readonly GaiaWall _otherWall = new GaiaWall { GUID = "other-wall" };

    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts with its own context and
    /// rooms.
    /// </summary>
    public AttachmentTests()
    {
        _context.Rooms.AddRange(new[] { _living, _bedroom });
        _context.Walls.AddRange(new[] { _wall, _otherWall });
    }

    [Fact]
    public void Beam_is_created_changed_moved_cloned_and_deleted()
    {
        // (11, 0, 1) lies inside the bedroom.
        var beam = Beam.CreateBeam(_context, _bedroom, new Vector3(11, 0, 1), Size(30, 400, 50));
        Assert.Same(_bedroom, beam.Room);
        Assert.Contains(beam, _context.Attachments);

        // The position given here is replaced by the Move on the next line; only the new size
        // remains.
        beam.UpdateSpecification(Size(40, 500, 60), new Vector3(12, 0, 2));
        beam.Move(new Vector3(13, 0, 3));
        Assert.Equal(13, beam.Position.x);
        Assert.Equal(500, beam.Specification.Length);

        // The clone has the same GUID and room but its own Specification object, so changing one
        // size leaves the other alone.
        var copy = beam.Clone();
        Assert.Same(_bedroom, copy.Room);
        Assert.Equal(beam.GUID, copy.GUID);
        Assert.Equal(3, copy.Position.z);
        Assert.NotSame(beam.Specification, copy.Specification);
        Assert.Equal(60, copy.Specification.Height);

        beam.Delete();
        Assert.True(beam.IsDeleted);
        Assert.DoesNotContain(beam, _context.Attachments);
        // After Delete, Move throws an ExecutionEngineException whose message names the beam.
        Assert.Equal("Beam has been deleted.", Assert.Throws<ExecutionEngineException>(() => beam.Move(new Vector3())).Message);
    }

    [Fact]
    public void Floor_mark_is_created_changed_moved_cloned_and_deleted()
    {
        var mark = RoomFloorMark.CreateRoomFloorMark(_context, _living, RoomFloorMarkType.None, new Vector3(1, 0, 1), Size(100, 100, 0));
        mark.UpdateSpecification(Size(120, 80, 0));
        // y is 1, but PositionToV2 keeps only x and z, so (3, 1, 5) gives (3, 5).
        mark.Move(new Vector3(3, 1, 5));
        var onFloor = mark.PositionToV2();
        Assert.Equal((3f, 5f), (onFloor.x, onFloor.y));
        Assert.Equal(80, mark.Specification.Length);

        var copy = mark.Clone();
        Assert.Same(_living, copy.Room);
        Assert.Equal(RoomFloorMarkType.None, copy.RoomFloorMarkType);

        mark.Delete();
        // Edits to a deleted floor mark throw the same exception type as for a beam.
        Assert.Throws<ExecutionEngineException>(() => mark.UpdateSpecification(Size(1, 1, 1)));
    }

    [Fact]
    public void Comment_is_created_updated_moved_cloned_and_deleted()
    {
        var comment = Comment.CreateComment(_context, _living, "Paint white", new Vector3(5, 0, 5), new Vector3(1, 0, 1));
        comment.Update("Paint grey");
        // Both new positions, (6, 0, 6) and (2, 0, 2), lie inside the living room.
        comment.Move(new Vector3(6, 0, 6), new Vector3(2, 0, 2));
        Assert.Equal(6, comment.ContentPosition.x);
        Assert.Equal(2, comment.AnchorPosition.z);

        var copy = comment.Clone();
        Assert.Equal("Paint grey", copy.Content);
        Assert.Same(_living, copy.Room);

        comment.Delete();
        // Update on a deleted comment throws like the other edits.
        Assert.Throws<ExecutionEngineException>(() => comment.Update("x"));
    }

    [Fact]
    public void Comment_text_may_not_move_into_another_room_but_may_stand_in_its_notch()
    {
        var comment = Comment.CreateComment(_context, _living, "Note", new Vector3(5, 0, 5), new Vector3(1, 0, 1));

        // (12, 8) is inside the bedroom: a ray along x from it crosses the edge at x = 15 but not
        // the one at x = 10. One crossing means inside, so the move is refused and both old
        // positions stay.
        Assert.Throws<DrawingEngineeException>(() => comment.Move(new Vector3(12, 0, 8), new Vector3(2, 0, 2)));
        Assert.Equal(5, comment.ContentPosition.x);
        Assert.Equal(1, comment.AnchorPosition.x);

        // Outside the living room, in the bedroom's cut-away corner, and the anchor anywhere.
        comment.Move(new Vector3(18, 0, 8), new Vector3(12, 0, 2));
        // The text now stands at x 18, which is outside every room. The anchor at (12, 0, 2) lies
        // in the bedroom and is still accepted.
        Assert.Equal(18, comment.ContentPosition.x);
    }

    [Fact]
    public void Door_is_created_attached_changed_cloned_detached_and_deleted()
    {
        // After the size come height 0, entrance true, no mirroring and no display size.
        var door = DoubleFaceAttachment.CreateAttachment(_context, AttachmentType.Door, Size(90, 24, 210), 0, true, false, false, null);
        Assert.Equal(AttachmentType.Door, door.Type);
        // With no display size, each side is ten times the size, so 90, 24, 210 become 900, 240,
        // 2100. DisplayMesawidth follows the display width.
        Assert.Equal((900, 240, 2100), (door.displaySpecification.Width, door.displaySpecification.Length, door.displaySpecification.Height));
        Assert.Equal(900, door.DisplayMesawidth);

        door.AttachToFaceWall(_wall, 100);
        // The face and the back may be on different walls.
        door.AttachToBackWall(_otherWall, 250);
        Assert.Same(_wall, door.faceWall);
        Assert.Same(_otherWall, door.backWall);
        Assert.Equal(250, door.OffsetOfBackWallLineStartingPoint);

        // The display size passed here replaces the derived one, so its height 3 is what the check
        // below reads; true sets isSetted.
        door.UpdateSpecificationAndHeightFromGround(Size(100, 24, 220), 10, true, Size(1, 2, 3));
        door.UpdateOffsetOfFaceWallStartingPoint(150);
        door.UpdateMirror(true, true);
        Assert.Equal((100, 10, 3, 150, true, true), (door.Specification.Width, door.HeightFromGround, door.displaySpecification.Height, door.OffsetOfFaceWallLineStartingPoint, door.mirrorZ, door.isSetted));

        // The clone keeps its face wall as the same GaiaWall object.
        var copy = door.Clone();
        Assert.Same(_wall, copy.faceWall);
        Assert.Equal(AttachmentType.Door, copy.Type);

        door.DeleteToFaceWall();
        door.DeleteToBackWall();
        Assert.Null(door.faceWall);
        // Detaching clears each wall and resets its offset to 0.
        Assert.Equal(0, door.OffsetOfBackWallLineStartingPoint);

        door.Delete();
        Assert.True(door.IsDeleted);
        Assert.DoesNotContain(door, _context.Attachments);
    }

    [Fact]
    public void Attachment_creation_keeps_to_its_types_and_entrance_rule_and_takes_a_given_display_size()
    {
        // LBayWindow is refused here because it is made through CreateAttachmentLWin, and a window
        // marked as an entrance is refused as well.
        Assert.Throws<DrawingEngineeException>(() => DoubleFaceAttachment.CreateAttachment(_context, AttachmentType.LBayWindow, Size(1, 1, 1), 0, false, false, false, null));
        Assert.Throws<DrawingEngineeException>(() => DoubleFaceAttachment.CreateAttachment(_context, AttachmentType.Window, Size(1, 1, 1), 0, true, false, false, null));

        var display = Size(1000, 200, 1400);
        // Height 90, no entrance, mirrored on x, with an explicit display size.
        var window = DoubleFaceAttachment.CreateAttachment(_context, AttachmentType.FrenchWindow, Size(120, 24, 150), 90, false, true, false, display);
        // The display size is kept as the object that was passed in, not a copy.
        Assert.Same(display, window.displaySpecification);
        Assert.True(window.mirrorX);
    }

    [Fact]
    public void Second_attach_and_negative_offset_are_refused()
    {
        var window = DoubleFaceAttachment.CreateAttachment(_context, AttachmentType.Window, Size(120, 24, 150), 90, false, false, false, null);
        window.AttachToFaceWall(_wall, 10);
        window.AttachToBackWall(_wall, 20);

        // A wall slot already in use refuses a new wall, and negative offsets are refused. The
        // check after shows the offsets 10 and 20 left untouched.
        Assert.Throws<DrawingEngineeException>(() => window.AttachToFaceWall(_otherWall, 0));
        Assert.Throws<DrawingEngineeException>(() => window.AttachToBackWall(_otherWall, 0));
        Assert.Throws<DrawingEngineeException>(() => window.UpdateOffsetOfFaceWallStartingPoint(-1));
        Assert.Throws<DrawingEngineeException>(() => window.UpdateOffsetOfBackWallStartingPoint(-1));
        Assert.Equal((10, 20), (window.OffsetOfFaceWallLineStartingPoint, window.OffsetOfBackWallLineStartingPoint));

        // A refused offset leaves no wall attached, so a later attach goes through.
        var pass = DoubleFaceAttachment.CreateAttachment(_context, AttachmentType.Pass, Size(90, 24, 210), 0, false, false, false, null);
        // Offset -1 throws before any wall is set, which the null face wall below confirms.
        Assert.Throws<DrawingEngineeException>(() => pass.AttachToFaceWall(_wall, -1));
        Assert.Throws<DrawingEngineeException>(() => pass.AttachToBackWall(_otherWall, -1));
        Assert.Null(pass.faceWall);
        pass.AttachToFaceWall(_wall, 5);
        pass.AttachToBackWall(_otherWall, 6);
        Assert.Same(_otherWall, pass.backWall);
    }

    [Fact]
    public void Only_a_non_entrance_attachment_on_at_most_one_wall_can_be_dragged()
    {
        var window = DoubleFaceAttachment.CreateAttachment(_context, AttachmentType.Window, Size(120, 24, 150), 90, false, false, false, null);
        window.AttachToFaceWall(_wall, 0);
        // An attachment that is no entrance and has one wall can be dragged; once both faces are
        // attached, it cannot.
        Assert.True(window.canDragToOtherWall());

        window.AttachToBackWall(_otherWall, 0);
        Assert.False(window.canDragToOtherWall());

        var door = DoubleFaceAttachment.CreateAttachment(_context, AttachmentType.Door, Size(90, 24, 210), 0, true, false, false, null);
        // An entrance cannot be dragged even before it is attached to any wall.
        Assert.False(door.canDragToOtherWall());
    }

    [Fact]
    public void L_bay_window_takes_its_C_side_from_A_and_B()
    {
        // A and B sizes with height 50; B's display width is derived as 60 times 10.
        var window = DoubleFaceAttachment.CreateAttachmentLWin(_context, Size(90, 24, 150), Size(60, 24, 150), 50);
        Assert.Equal(AttachmentType.LBayWindow, window.Type);
        Assert.Equal(600, window.LWinBDisplaySpecification.Width);

        // The display sizes passed here do not enter C: C is A's width 100, B's width 70 and the
        // height 160.
        window.UpdateLWinSpecificationAndHeightFromGround(Size(100, 24, 160), 40, Size(1, 1, 1), Size(70, 24, 160), Size(2, 2, 2));
        var c = window.LWinCSpecification3;
        Assert.Equal((100, 70, 160), (c.Width, c.Length, c.Height));
        Assert.True(window.isSetted);
    }

    [Fact]
    public void Each_kind_comes_back_from_XML_with_its_values()
    {
        // The 1.5 checks that a fractional coordinate survives writing and parsing.
        var beam = Beam.CreateBeam(_context, _living, new Vector3(1.5f, 2, 3), Size(30, 400, 50));
        var beamLoaded = new Beam();
        beamLoaded.SetValuesFromSelfElement(Save(beam.WriteToXML), _context);
        Assert.Equal((beam.GUID, 1.5f, 400), (beamLoaded.GUID, beamLoaded.Position.x, beamLoaded.Specification.Length));
        Assert.Same(_living, beamLoaded.Room);

        // Kind 3 is not a declared RoomFloorMarkType, yet the XML round trip carries it through,
        // as the tuple below checks.
        var mark = RoomFloorMark.CreateRoomFloorMark(_context, _bedroom, (RoomFloorMarkType)3, new Vector3(12, 0, 4), Size(100, 80, 0));
        var markLoaded = new RoomFloorMark();
        markLoaded.SetValuesFromSelfElement(Save(mark.WriteToXML), _context);
        Assert.Equal((mark.GUID, (RoomFloorMarkType)3, 4f, 80), (markLoaded.GUID, markLoaded.RoomFloorMarkType, markLoaded.Position.z, markLoaded.Specification.Length));
        Assert.Same(_bedroom, markLoaded.Room);

        var comment = Comment.CreateComment(_context, _living, "Note", new Vector3(5, 0, 6), new Vector3(1, 0, 2));
        var commentLoaded = new Comment();
        commentLoaded.SetValuesFromSelfElement(Save(comment.WriteToXML), _context);
        Assert.Equal((comment.GUID, "Note", 6f, 2f), (commentLoaded.GUID, commentLoaded.Content, commentLoaded.ContentPosition.z, commentLoaded.AnchorPosition.z));
        Assert.Same(_living, commentLoaded.Room);

        // Height 5, an entrance, mirrored on x and attached on both faces, so every optional part
        // of a door gets written.
        var door = DoubleFaceAttachment.CreateAttachment(_context, AttachmentType.Door, Size(90, 24, 210), 5, true, true, false, null);
        door.AttachToFaceWall(_wall, 100);
        door.AttachToBackWall(_otherWall, 200);
        var doorLoaded = new DoubleFaceAttachment();
        doorLoaded.SetValuesFromSelfElement(Save(door.WriteToXML), _context);
        Assert.Equal((door.GUID, AttachmentType.Door, true, 5, 100, 200, true, 900, 2100), (doorLoaded.GUID, doorLoaded.Type, doorLoaded.IsEntrance, doorLoaded.HeightFromGround, doorLoaded.OffsetOfFaceWallLineStartingPoint, doorLoaded.OffsetOfBackWallLineStartingPoint, doorLoaded.mirrorX, doorLoaded.DisplayMesawidth, doorLoaded.displaySpecification.Height));
        Assert.Same(_wall, doorLoaded.faceWall);
        Assert.Same(_otherWall, doorLoaded.backWall);

        var lWindow = DoubleFaceAttachment.CreateAttachmentLWin(_context, Size(90, 24, 150), Size(60, 24, 150), 50);
        // A null height from the ground is saved and loads back as null; B's sizes from creation
        // stay.
        lWindow.UpdateSpecificationAndHeightFromGround(Size(90, 24, 150), null, true, Size(900, 240, 1500));
        var lWindowLoaded = new DoubleFaceAttachment();
        lWindowLoaded.SetValuesFromSelfElement(Save(lWindow.WriteToXML), _context);
        Assert.Equal((AttachmentType.LBayWindow, (int?)null, true, 60, 600), (lWindowLoaded.Type, lWindowLoaded.HeightFromGround, lWindowLoaded.isSetted, lWindowLoaded.LWinBSpecification.Width, lWindowLoaded.LWinBDisplaySpecification.Width));
    }

    [Fact]
    public void An_attachment_saved_without_its_optional_parts_loads_with_defaults()
    {
        var attachment = new DoubleFaceAttachment();
        // An empty HeightFromGround and an empty AttachedWallBackGUID load as null. The missing
        // display, L side and mirror parts load as zeros and false.
        attachment.SetValuesFromSelfElement(XElement.Parse(
            "<A GUID='g' IsEntrance='False' AttachmentType='Pass' HeightFromGround='' AttachedWallFaceGUID='wall' AttachedWallBackGUID=''"
            + " OffsetOfFaceWallLineStartingPoint='7' OffsetOfBackWallLineStartingPoint='0'><Specification Width='80' Length='24' Height='200' /></A>"), _context);

        Assert.Equal((AttachmentType.Pass, (int?)null, 80, 0, 0, false, 0), (attachment.Type, attachment.HeightFromGround, attachment.Specification.Width, attachment.displaySpecification.Width, attachment.LWinBSpecification.Width, attachment.mirrorX, attachment.DisplayMesawidth));
        Assert.Same(_wall, attachment.faceWall);
        Assert.Null(attachment.backWall);
    }

    /// <summary>
    /// Reads the numbers two at a time as x, z corners; an odd count throws at corners[i + 1].
    /// </summary>
    private static List<Vector2> Outline(params float[] corners)
    {
        var outline = new List<Vector2>();
        for (int i = 0; i < corners.Length; i += 2)
            outline.Add(new Vector2(corners[i], corners[i + 1]));
        return outline;
    }

    private static Specification3 Size(int width, int length, int height)
    {
        return new Specification3 { Width = width, Length = length, Height = height };
    }

    /// <summary>
    /// The same round trip as the example's Save: the writer fills an element already in a
    /// document, and its OuterXml is parsed into the XElement the loaders read.
    /// </summary>
    private static XElement Save(Action<XmlDocument, XmlElement> write)
    {
        var document = new XmlDocument();
        var element = document.CreateElement("Element");
        document.AppendChild(element);
        write(document, element);
        return XElement.Parse(element.OuterXml);
    }
}
