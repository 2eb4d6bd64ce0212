/*
 * Declares three settings enumerations: how the frame is composited, simply or through a second
 * camera; which downsampling method applies; and bilinear or nearest-neighbour filtering.
 */
namespace XFrameEffect
{
    public enum XFRAME_COMPOSITING_METHOD
    {
        Simple,
        SecondCameraBillboardWorldSpace,
        SecondCameraBillboardOverlay,
        SecondCameraBlit

    }

    public enum XFRAME_DOWNSAMPLING_METHOD
    {
        Disabled,
        AdaptativeDownsampling,
        HorizontalDownsampling,
        QuadDownsampling
    }

    public enum XFRAME_FILTERING_MODE
    {
        Bilinear,
        NearestNeighbour

    }

}
