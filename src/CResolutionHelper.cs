/*
 * Maps between the real viewport and a fixed 768x1024 virtual layout with a scale matrix and its
 * inverse. Both matrices are computed together by RecalculateMatrix the first time either property
 * is read, from the viewport size at that moment.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.ZucchiniTablet
{
    public class CResolutionHelper
    {
        public const float VirtualResolutionWidth = 768;
        public const float VirtualResolutionHeight = 1024;

        private GraphicsDevice GraphicsDevice;

        private bool MatrixDirty = true;
        private Matrix _ScaleMatrix;
        public Matrix ScaleMatrix
        {
            get
            {
                if (MatrixDirty)
                {
                    RecalculateMatrix();
                }
                return _ScaleMatrix;
            }
        }
        private Matrix _InvertedScaleMatrix;
        public Matrix InvertedScaleMatrix
        {
            get
            {
                if (MatrixDirty)
                {
                    RecalculateMatrix();
                }
                return _InvertedScaleMatrix;
            }
        }

        public CResolutionHelper(GraphicsDevice graphicsDevice_)
        {
            GraphicsDevice = graphicsDevice_;
        }

        private void RecalculateMatrix()
        {
            if(!MatrixDirty)
            {
                return;
            }

            MatrixDirty = false;

            Vector3 scale;
            // Example: a 1536x2048 viewport gives scale (2, 2, 1), and the inverse halves
            // coordinates. Z stays 1, so the matrix can be inverted and depth is unchanged.
            scale.X = (float)GraphicsDevice.Viewport.Width / VirtualResolutionWidth;
            scale.Y = (float)GraphicsDevice.Viewport.Height / VirtualResolutionHeight;
            scale.Z = 1;
            _ScaleMatrix = Matrix.CreateScale(scale);

            _InvertedScaleMatrix = Matrix.Invert(_ScaleMatrix);
        }
    }
}
