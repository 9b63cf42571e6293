/*
 * Builds two 10 by 10 rooms that share the edge x = 10, plus two walls, then takes each kind of
 * attached element through its life: create, change, move, clone, attach or detach, and delete.
 * Every change goes through the element's own methods, and each element holds the same
 * DataContext. Refused steps run inside Try, so the printed output shows which rules held and the
 * program goes on. The last part writes each element to XML with Save and reads it into a fresh
 * instance, passing the same context.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;
using UnityEngine;

// Two rooms side by side on the floor plane, and the walls between and around them.
var context = new DataContext();
// Square(0) spans x 0 to 10 and Square(10) spans x 10 to 20, both z 0 to 10, so any point with x
// between 10 and 20 lies in the bedroom.
var living = new GaiaRoom { GUID = "living", Outline = Square(0) };
var bedroom = new GaiaRoom { GUID = "bedroom", Outline = Square(10) };
context.Rooms.AddRange(new[] { living, bedroom });
// Walls carry only a GUID; the door and window below attach to them, and the loaders at the end
// get this same context to look them up again.
var shared = new GaiaWall { GUID = "shared-wall" };
var outer = new GaiaWall { GUID = "outer-wall" };
context.Walls.AddRange(new[] { shared, outer });

// 1. Beam
var beam = Beam.CreateBeam(context, living, new Vector3(1, 0, 2), Size(30, 400, 50));
// CreateBeam puts the new beam into context.Attachments, so the printed count includes it.
Console.WriteLine($"Beam created in {beam.Room.GUID}; attachments: {context.Attachments.Count}");
// UpdateSpecification takes both a new size and a new position; the Move right after replaces the
// position alone.
beam.UpdateSpecification(Size(40, 500, 60), new Vector3(2, 0, 2));
beam.Move(new Vector3(3, 0, 4));
// The clone keeps the beam's GUID and its room, as the tests check, and it is taken before Delete.
var beamCopy = beam.Clone();
Console.WriteLine($"Beam at {Show(beam.Position)}, {Show(beam.Specification)}; clone in {beamCopy.Room.GUID} at {Show(beamCopy.Position)}");
// Delete takes the beam out of context.Attachments, but its values stay readable, and part 6 still
// saves it to XML.
beam.Delete();
// Edits after Delete throw; Try prints the exception type and message instead of stopping the
// program.
Try("Beam move after delete", () => beam.Move(new Vector3()));

// 2. Floor mark
var mark = RoomFloorMark.CreateRoomFloorMark(context, bedroom, RoomFloorMarkType.None, new Vector3(12, 0, 5), Size(100, 100, 0));
// A floor mark lies flat, so its sizes keep a height of 0.
mark.UpdateSpecification(Size(120, 80, 0));
// y is 1 here, but PositionToV2 on the next line keeps only x and z, so the mark sits at (13, 6)
// on the floor.
mark.Move(new Vector3(13, 1, 6));
var markOnFloor = mark.PositionToV2();
Console.WriteLine($"Floor mark in {mark.Room.GUID}, {Show(mark.Specification)}, on the floor at ({markOnFloor.x}, {markOnFloor.y}); clone of kind {mark.Clone().RoomFloorMarkType}");
mark.Delete();
// Delete sets IsDeleted, so this prints True.
Console.WriteLine($"Floor mark deleted: {mark.IsDeleted}");

// 3. Comment
var comment = Comment.CreateComment(context, living, "Paint white", new Vector3(5, 0, 5), new Vector3(1, 0, 1));
// Update replaces only the text, so both positions stay where they were.
comment.Update("Paint grey");
// (15, 0, 5) lies in the bedroom, so Move refuses with a DrawingEngineeException, and the tests
// show both old positions are kept.
Try("Comment text moved into the bedroom", () => comment.Move(new Vector3(15, 0, 5), new Vector3(2, 0, 2)));
// (6, 0, 6) lies inside the living room, so this move is accepted.
comment.Move(new Vector3(6, 0, 6), new Vector3(2, 0, 2));
Console.WriteLine($"Comment '{comment.Content}' at {Show(comment.ContentPosition)} pointing at {Show(comment.AnchorPosition)}; clone says '{comment.Clone().Content}'");
// The deleted comment is still saved and reloaded in part 6.
comment.Delete();

// 4. Door, window, pass, bay window, French window
var door = DoubleFaceAttachment.CreateAttachment(context, AttachmentType.Door, Size(90, 24, 210), 0, true, false, false, null);
// Both faces of the door go on the shared wall, at offsets 100 and 250 from the wall line's
// starting point.
door.AttachToFaceWall(shared, 100);
door.AttachToBackWall(shared, 250);
// An entrance is never draggable, so canDragToOtherWall prints False.
Console.WriteLine($"Door on {door.faceWall.GUID} at {door.OffsetOfFaceWallLineStartingPoint} and {door.backWall.GUID} at {door.OffsetOfBackWallLineStartingPoint}, display {Show(door.displaySpecification)}, can drag: {door.canDragToOtherWall()}");
// The face wall is already set, so a second AttachToFaceWall is refused and the door stays on the
// shared wall.
Try("Door attached to a second face wall", () => door.AttachToFaceWall(outer, 0));
// CreateAttachment refuses LBayWindow and any entrance that is not a door, as the tests check; Try
// reports how it handles Beam.
Try("Beam made as a door", () => DoubleFaceAttachment.CreateAttachment(context, AttachmentType.Beam, Size(1, 1, 1), 0, false, false, false, null));
// A display size that is passed in is kept as the same object and not derived from the size.
var window = DoubleFaceAttachment.CreateAttachment(context, AttachmentType.Window, Size(120, 24, 150), 90, false, false, false, Size(1000, 200, 1400));
window.AttachToFaceWall(outer, 300);
// true sets isSetted, and the given display size replaces the window's own.
window.UpdateSpecificationAndHeightFromGround(Size(150, 24, 150), 80, true, Size(1500, 240, 1500));
// This offset, 350, replaces the 300 set when the window was attached.
window.UpdateOffsetOfFaceWallStartingPoint(350);
window.UpdateMirror(true, false);
// Only the face wall is attached and the window is no entrance, so it can be dragged.
Console.WriteLine($"Window {Show(window.Specification)} at {window.HeightFromGround} from the ground, offset {window.OffsetOfFaceWallLineStartingPoint}, mirrorX {window.mirrorX}, set by user {window.isSetted}, can drag: {window.canDragToOtherWall()}");
// Try prints whether the negative offset is refused; the tests show that -1 is refused for an
// attached back wall.
Try("Window offset -1", () => window.UpdateOffsetOfBackWallStartingPoint(-1));
// Detaching clears the wall reference and resets its offset to 0, so the line below prints "none"
// for both.
window.DeleteToFaceWall();
door.DeleteToBackWall();
var windowCopy = window.Clone();
Console.WriteLine($"Window face wall after detaching: {window.faceWall?.GUID ?? "none"}; door back wall: {door.backWall?.GUID ?? "none"}; clone is a {windowCopy.Type}");
// Each of these kinds is made through the same CreateAttachment path as a plain window, and none
// of them is attached to a wall.
foreach (var type in new[] { AttachmentType.Pass, AttachmentType.BayWindow, AttachmentType.FrenchWindow })
    Console.WriteLine($"{type} created: {DoubleFaceAttachment.CreateAttachment(context, type, Size(80, 24, 200), 0, false, false, false, null).Type}");
// Delete removes the window from context.Attachments and sets IsDeleted; the door and the loop's
// three attachments stay.
window.Delete();
Console.WriteLine($"Window deleted: {window.IsDeleted}; attachments left: {context.Attachments.Count}");

// 5. L-shaped bay window
var lWindow = DoubleFaceAttachment.CreateAttachmentLWin(context, Size(90, 24, 150), Size(60, 24, 150), 50);
// A and B get their new sizes and display sizes and a height of 40. The C side is derived as A's
// width by B's width by the height, so here it is 100x70x160.
lWindow.UpdateLWinSpecificationAndHeightFromGround(Size(100, 24, 160), 40, Size(1000, 240, 1600), Size(70, 24, 160), Size(700, 240, 1600));
Console.WriteLine($"L bay window: A {Show(lWindow.Specification)}, B {Show(lWindow.LWinBSpecification)}, C {Show(lWindow.LWinCSpecification3)}");

// 6. Save and load
var beamLoaded = new Beam();
// The beam was deleted in part 1, yet its XML is still written. Loading with the same context
// gives back the context's own living room object.
beamLoaded.SetValuesFromSelfElement(Save(beam.WriteToXML), context);
Console.WriteLine($"Beam loaded: {beamLoaded.GUID == beam.GUID}, in {beamLoaded.Room.GUID} at {Show(beamLoaded.Position)}, {Show(beamLoaded.Specification)}");
var markLoaded = new RoomFloorMark();
markLoaded.SetValuesFromSelfElement(Save(mark.WriteToXML), context);
Console.WriteLine($"Floor mark loaded: {markLoaded.GUID == mark.GUID}, {markLoaded.RoomFloorMarkType} in {markLoaded.Room.GUID} at {Show(markLoaded.Position)}, {Show(markLoaded.Specification)}");
var commentLoaded = new Comment();
commentLoaded.SetValuesFromSelfElement(Save(comment.WriteToXML), context);
Console.WriteLine($"Comment loaded: {commentLoaded.GUID == comment.GUID}, '{commentLoaded.Content}' in {commentLoaded.Room.GUID} at {Show(commentLoaded.ContentPosition)} pointing at {Show(commentLoaded.AnchorPosition)}");
var doorLoaded = new DoubleFaceAttachment();
// The door lost its back wall in part 4, so only its face wall, shared-wall at offset 100, comes
// back.
doorLoaded.SetValuesFromSelfElement(Save(door.WriteToXML), context);
Console.WriteLine($"Door loaded: {doorLoaded.GUID == door.GUID}, {doorLoaded.Type}, entrance {doorLoaded.IsEntrance}, on {doorLoaded.faceWall.GUID} at {doorLoaded.OffsetOfFaceWallLineStartingPoint}, {Show(doorLoaded.Specification)}");
var lWindowLoaded = new DoubleFaceAttachment();
// The L window was never attached to a wall; it loads with height 40 and prints its C side as
// loaded.
lWindowLoaded.SetValuesFromSelfElement(Save(lWindow.WriteToXML), context);
Console.WriteLine($"L bay window loaded: {lWindowLoaded.Type}, {lWindowLoaded.HeightFromGround} from the ground, set by user {lWindowLoaded.isSetted}, C {Show(lWindowLoaded.LWinCSpecification3)}");

// Corners run in order around the square, because the inside test walks each edge from one corner
// to the next.
static List<Vector2> Square(float left) =>
    new List<Vector2> { new Vector2(left, 0), new Vector2(left + 10, 0), new Vector2(left + 10, 10), new Vector2(left, 10) };

// The arguments are in the order width, length, height.
static Specification3 Size(int width, int length, int height) =>
    new Specification3 { Width = width, Length = length, Height = height };

// Vectors print as (x, y, z) and sizes as WxLxH; any other value uses ToString.
static string Show(object value) => value is Vector3 v ? $"({v.x}, {v.y}, {v.z})"
    : value is Specification3 s ? $"{s.Width}x{s.Length}x{s.Height}" : value.ToString();

// WriteToXML expects a document and an element already appended to it. The element's OuterXml is
// then parsed into the XElement that SetValuesFromSelfElement reads.
static XElement Save(Action<XmlDocument, XmlElement> write)
{
    var document = new XmlDocument();
    var element = document.CreateElement("Element");
    document.AppendChild(element);
    write(document, element);
    return XElement.Parse(element.OuterXml);
}

// Catches every exception, so one refused step prints its type and message and the rest still
// runs.
static void Try(string what, Action action)
{
    try { action(); Console.WriteLine($"{what}: done"); }
    catch (Exception e) { Console.WriteLine($"{what}: refused ({e.GetType().Name}: {e.Message})"); }
}
