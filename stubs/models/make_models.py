#!/usr/bin/python3
# Stand-ins for the DNN models of 004_OpenCvOp, whose real weights can't be had:
#   opencv_face_detector.onnx         the SSD face detector (resource opencv_face_detector)
#   face_landmarker_Nx3x256x256.onnx  the 478-point face mesh landmarker (resource face_landmarker_Nx3x256x256)
#   u2net_human_seg.onnx              the human segmentation net (models/ beside the program)
#   _101_99_float32.onnx, head_top_105_8896.onnx  the two nets FaceDetect only loads (models/)
# Each computes its output from its input with plain ops, for pictures of a mid-tone head and
# shoulders with two dark eyes on a light background: the eyes are the only pixels darker than ~0.3.
# Made with Debian's python3-onnx 1.12 (opset 11, ir_version 6): /usr/bin/python3 make_models.py
import os
import numpy as np
from onnx import TensorProto, checker, helper, numpy_helper, save

HERE = os.path.dirname(os.path.abspath(__file__))
EYE_T, SEG_T, K = 0.3, 0.8, 40.0  # darkness thresholds (0..1) and sharpness of the masks


def const(name, arr, dtype=np.float32):
    return numpy_helper.from_array(np.asarray(arr, dtype=dtype), name)


def write(fname, nodes, inputs, outputs, inits):
    graph = helper.make_graph(nodes, fname[:-5], inputs, outputs, inits)
    model = helper.make_model(graph, opset_imports=[helper.make_opsetid("", 11)],
                              producer_name="make_models.py")
    model.ir_version = 6
    checker.check_model(model)
    save(model, os.path.join(HERE, fname))


def vin(name, shape):
    return helper.make_tensor_value_info(name, TensorProto.FLOAT, shape)


def dark_mask(prefix, rgb, t):
    """Conv 1x1 + Sigmoid: Sigmoid(K*(t - gray)), 1 where the pixel is darker than t."""
    g = [0.299, 0.587, 0.114] if rgb else [0.114, 0.587, 0.299]
    inits = [const(prefix + "_w", (-K * np.array(g)).reshape(1, 3, 1, 1)),
             const(prefix + "_b", [K * t])]
    nodes = [helper.make_node("Conv", ["input", prefix + "_w", prefix + "_b"], [prefix + "_z"]),
             helper.make_node("Sigmoid", [prefix + "_z"], [prefix])]
    return nodes, inits


def face_detector():
    n = 300
    nodes, inits = dark_mask("eye", False, EYE_T)
    ramp = (np.arange(n) + 0.5) / n
    inits += [const("xr", ramp.reshape(1, 1, 1, n)), const("xr1", 1 - ramp.reshape(1, 1, 1, n)),
              const("yr", ramp.reshape(1, 1, n, 1)), const("yr1", 1 - ramp.reshape(1, 1, n, 1))]
    R = lambda op, i, o, **kw: helper.make_node(op, i, [o], **kw)
    nodes += [R("ReduceMax", ["eye"], "col", axes=[2], keepdims=1),  # [1,1,1,n]
              R("ReduceMax", ["eye"], "row", axes=[3], keepdims=1),  # [1,1,n,1]
              R("ReduceMax", ["eye"], "conf", keepdims=1)]
    # far edges: max(profile*ramp); near edges: 1 - max(profile*(1-ramp)), i.e. ex1 = 1 - p1, ey1 = 1 - q1
    for o, p, r in [("p1", "col", "xr1"), ("ex2", "col", "xr"), ("q1", "row", "yr1"), ("ey2", "row", "yr")]:
        nodes += [R("Mul", [p, r], o + "_p"), R("ReduceMax", [o + "_p"], o, keepdims=1)]
    nodes += [R("Concat", ["conf", "p1", "ex2", "q1", "ey2"], "v4", axis=3),
              R("Reshape", ["v4", "shp5"], "v"),
              R("Gemm", ["v", "m", "c"], "det"),
              R("Reshape", ["det", "shp7"], "detection_out")]
    # det = [0, 1, conf, x1, y1, x2, y2]; with the eye span w = ex2 - ex1 the face box is
    # x1 = ex1 - 0.35w, y1 = ey1 - 0.6w, x2 = ex2 + 0.35w, y2 = ey2 + 1.1w (coefficients on ex1, ex2, ey1, ey2)
    box = [(1.35, -0.35, 0, 0), (0.6, -0.6, 1, 0), (-0.35, 1.35, 0, 0), (-1.1, 1.1, 0, 1)]
    m = np.zeros((5, 7))
    c = np.array([0, 1, 0, 0, 0, 0, 0], float)
    m[0, 2] = 1
    for col, (kx1, kx2, ky1, ky2) in zip((3, 4, 5, 6), box):
        m[1:, col] = -kx1, kx2, -ky1, ky2
        c[col] = kx1 + ky1
    inits += [const("m", m), const("c", c), const("shp5", [1, 5], np.int64), const("shp7", [1, 1, 1, 7], np.int64)]
    write("opencv_face_detector.onnx", nodes, [vin("input", [1, 3, n, n])],
          [vin("detection_out", [1, 1, 1, 7])], inits)


def landmarker():
    n = 256
    nodes, inits = dark_mask("eye", True, EYE_T)
    idx = np.arange(n, dtype=float)
    inits += [const("xr", idx.reshape(1, 1, 1, n)), const("yr", idx.reshape(1, 1, n, 1)), const("eps", [1e-3])]
    R = lambda op, i, o, **kw: helper.make_node(op, i, [o], **kw)
    # the two eyes are parted at the centroid of all dark pixels: lh = Sigmoid(x0 - x), rh = Sigmoid(x - x0)
    nodes += [R("ReduceSum", ["eye"], "s00", keepdims=1), R("Add", ["s00", "eps"], "s0"),
              R("Mul", ["eye", "xr"], "x0_p"), R("ReduceSum", ["x0_p"], "x0_s", keepdims=1),
              R("Div", ["x0_s", "s0"], "x0"), R("Sub", ["x0", "xr"], "dx"),
              R("Sigmoid", ["dx"], "lh"), R("Neg", ["dx"], "ndx"), R("Sigmoid", ["ndx"], "rh")]
    for s in ("L", "R"):  # image-left and image-right eye: darkness-weighted centroid
        nodes += [R("Mul", ["eye", "lh" if s == "L" else "rh"], "m" + s),
                  R("ReduceSum", ["m" + s], "s" + s + "0", keepdims=1),
                  R("Add", ["s" + s + "0", "eps"], "s" + s)]
        for a in ("x", "y"):
            nodes += [R("Mul", ["m" + s, a + "r"], a + s + "_p"),
                      R("ReduceSum", [a + s + "_p"], a + s + "_s", keepdims=1),
                      R("Div", [a + s + "_s", "s" + s], a + s)]
    # v = [xL, yL, xR, yR]; points as rows of P = v @ B: 0 left iris, 1 right iris, 2 eye midpoint,
    # 3 below it (midpoint + 0.9 * the eye vector turned a quarter down), each (x, y, z=0)
    nodes += [R("Concat", ["xL", "yL", "xR", "yR"], "v4", axis=3),
              R("Reshape", ["v4", "shp4"], "v"),
              R("MatMul", ["v", "B"], "p"),
              R("Reshape", ["p", "shp43"], "P"),
              R("Gather", ["P", "idx"], "G", axis=0),
              R("Reshape", ["G", "shpOut"], "landmarks")]
    B = np.zeros((4, 12))
    B[0, 0], B[1, 1], B[2, 3], B[3, 4] = 1, 1, 1, 1
    B[[0, 2], 6], B[[1, 3], 7] = 0.5, 0.5
    B[[0, 2], 9], B[[1, 3], 10] = 0.5, 0.5
    B[1, 9], B[3, 9], B[0, 10], B[2, 10] = B[1, 9] + 0.9, B[3, 9] - 0.9, B[0, 10] - 0.9, B[2, 10] + 0.9
    pick = np.full(478, 2)
    pick[468:473], pick[473:478], pick[17] = 0, 1, 3
    inits += [const("B", B), const("idx", pick, np.int64), const("shp4", [1, 4], np.int64),
              const("shp43", [4, 3], np.int64), const("shpOut", [1, 478 * 3], np.int64)]
    write("face_landmarker_Nx3x256x256.onnx", nodes, [vin("input", [1, 3, n, n])],
          [vin("landmarks", [1, 478 * 3])], inits)


def segmentation():
    nodes, inits = dark_mask("mask", False, SEG_T)
    write("u2net_human_seg.onnx", nodes, [vin("input", [1, 3, 300, 300])], [vin("mask", [1, 1, 300, 300])], inits)


def loaded_only(fname, h, w):
    write(fname, [helper.make_node("Identity", ["input"], ["output"])],
          [vin("input", [1, 3, h, w])], [vin("output", [1, 3, h, w])], [])


if __name__ == "__main__":
    face_detector()
    landmarker()
    segmentation()
    loaded_only("_101_99_float32.onnx", 112, 112)
    loaded_only("head_top_105_8896.onnx", 112, 112)
