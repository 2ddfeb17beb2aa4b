// Stand-in for OpenCVForUnity's native side: thin extern "C" calls into Debian's OpenCV 4.6.
// Calls that may fail return 1 and keep the message for shim_error.
#include <opencv2/imgproc.hpp>
#include <opencv2/imgcodecs.hpp>
#include <opencv2/ml.hpp>
#include <opencv2/objdetect.hpp>
#include <cstring>
using namespace cv;
typedef Mat* M;
typedef Ptr<ml::KNearest>* K;
static thread_local std::string err;
static thread_local std::vector<std::vector<Point>> found;
#define E(name, params, ...) int name params { try { __VA_ARGS__; return 0; } catch (const std::exception& e) { err = e.what(); return 1; } }
extern "C" {
const char* shim_error() { return err.c_str(); }
M mat_new() { return new Mat(); }
void mat_delete(M m) { delete m; }
int mat_dim(M m, int i) { return i == 0 ? m->rows : i == 1 ? m->cols : m->type(); }
E(mat_create, (M m, int r, int c, int t), m->create(r, c, t))
E(mat_range, (M m, int r0, int r1, int c0, int c1, M d), *d = (*m)(Range(r0, r1), Range(c0, c1)))
E(mat_reshape, (M m, int cn, int r, M d), *d = m->reshape(cn, r))
E(mat_clone, (M m, M d), *d = m->clone())
E(mat_push_back, (M m, M o), m->push_back(*o))
E(mat_convert, (M m, M d, int t), m->convertTo(*d, t))
E(mat_copy, (M m, M d), m->copyTo(*d))
E(mat_get, (M m, int r, int c, double* v, int* cn), Mat e; (*m)(Rect(c, r, 1, 1)).convertTo(e, CV_64F);
  *cn = m->channels(); memcpy(v, e.ptr(), *cn * sizeof(double)))
// Copies up to n floats row-major from (r, c), to (put) or from the buffer.
E(mat_floats, (M m, int r, int c, float* b, int n, int put, int* done), CV_Assert(m->depth() == CV_32F);
  int cn = m->channels(); *done = 0;
  for (int i = r; i < m->rows && *done < n; i++, c = 0) {
    float* p = m->ptr<float>(i) + c * cn; int k = std::min((m->cols - c) * cn, n - *done);
    if (put) memcpy(p, b + *done, k * 4); else memcpy(b + *done, p, k * 4);
    *done += k;
  })
// RGBA bytes, rows bottom up as a Unity texture holds them.
E(mat_rgba_bytes, (M m, unsigned char* b, int n), Mat t, u; m->convertTo(t, CV_8U);
  if (t.channels() == 4) u = t.clone(); else cvtColor(t, u, t.channels() == 1 ? COLOR_GRAY2RGBA : COLOR_RGB2RGBA);
  flip(u, u, 0); CV_Assert((size_t)n == u.total() * 4); memcpy(b, u.ptr(), n))
E(imread_, (const char* f, int flags, M d), *d = imread(f, flags))
E(cvt_color, (M s, M d, int code), cvtColor(*s, *d, code))
E(gaussian_blur, (M s, M d, double w, double h, double sigma), GaussianBlur(*s, *d, Size((int)w, (int)h), sigma))
E(adaptive_threshold, (M s, M d, double max, int method, int type, int block, double c),
  adaptiveThreshold(*s, *d, max, method, type, block, c))
E(resize_, (M s, M d, double w, double h), resize(*s, *d, Size((int)w, (int)h)))
E(find_contours, (M s, M h, int mode, int method, int* n), findContours(*s, found, *h, mode, method); *n = (int)found.size())
void contour_at(int i, M d) { *d = Mat(found[i], true); }
E(contour_area, (M m, double* a), *a = contourArea(*m))
E(bounding_rect, (M m, int* r), Rect b = boundingRect(*m); r[0] = b.x; r[1] = b.y; r[2] = b.width; r[3] = b.height)
E(rectangle_, (M m, double x1, double y1, double x2, double y2, double* s, int th),
  rectangle(*m, Point((int)x1, (int)y1), Point((int)x2, (int)y2), Scalar(s[0], s[1], s[2], s[3]), th))
E(put_text, (M m, const char* t, double x, double y, int font, double scale, double* s, int th),
  putText(*m, t, Point((int)x, (int)y), font, scale, Scalar(s[0], s[1], s[2], s[3]), th))
K knn_create() { return new Ptr<ml::KNearest>(ml::KNearest::create()); }
void knn_delete(K k) { delete k; }
E(knn_train, (K k, M s, int layout, M r, int* ok), *ok = (*k)->train(*s, layout, *r))
E(knn_find, (K k, M s, int n, M r, float* v), *v = (*k)->findNearest(*s, n, *r))
HOGDescriptor* hog_new(double* s, int bins) {
  return new HOGDescriptor(Size((int)s[0], (int)s[1]), Size((int)s[2], (int)s[3]), Size((int)s[4], (int)s[5]), Size((int)s[6], (int)s[7]), bins);
}
void hog_delete(HOGDescriptor* h) { delete h; }
E(hog_compute, (HOGDescriptor* h, M img, M d), std::vector<float> v; h->compute(*img, v); Mat(v, true).copyTo(*d))
}
