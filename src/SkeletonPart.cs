namespace DrateRio
{
    /// <summary>
    /// The humanoid's bones, as a layer's mask names them.
    /// </summary>
    public enum SkeletonPart
    {
        hips, leftUpperLeg, rightUpperLeg, leftLowerLeg, rightLowerLeg, leftFoot, rightFoot,
        spine, chest, neck, head, leftShoulder, rightShoulder, leftUpperArm, rightUpperArm,
        leftLowerArm, rightLowerArm, leftHand, rightHand, leftToes, rightToes, leftEye, rightEye, jaw
    }
}
