/// <summary>The steering wheel of the right-hand controls (leftHandSystem 0).</summary>
public class steeringWheelUIRight : steeringWheelUI {
}
