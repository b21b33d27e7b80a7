/// <summary>The steering wheel of the left-hand controls (leftHandSystem 1).</summary>
public class steeringWheelUILeft : steeringWheelUI {
}
